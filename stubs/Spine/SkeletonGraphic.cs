// Stand-in for spine-unity's components (namespace Spine.Unity): SkeletonGraphic (UI) and
// SkeletonAnimation (world) play their skeleton's animations on the player loop; MeshGenerator keeps
// its settings. Nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class MeshGenerator
    {
        public struct Settings
        {
            public bool useClipping;
            public float zSpacing;
            public bool pmaVertexColors;
            public bool tintBlack;
            public bool calculateTangents;
            public bool addNormals;
            public bool immutableTriangles;
        }

        public Settings settings;
    }

    /// <summary>The playing part both components share: the state over the asset's data, ticked each frame.</summary>
    internal sealed class SkeletonPlayer
    {
        internal Skeleton skeleton;
        internal AnimationState state;

        internal static SkeletonPlayer Create(ISkeletonComponent owner, string animationName, bool loop)
        {
            // Looked up on each call, so an asset assigned after the first use is still found.
            System.Func<SkeletonData> data = () => owner.SkeletonDataAsset != null ? owner.SkeletonDataAsset.GetSkeletonData(true) : null;
            // A skeleton and state are built here even with no data asset, over empty data;
            // spine-unity's Initialize returns early when the asset is missing and leaves them
            // unset.
            var player = new SkeletonPlayer { skeleton = new Skeleton(data() ?? new SkeletonData()), state = new AnimationState(data) };
            if (!string.IsNullOrEmpty(animationName))
            {
                player.state.SetAnimation(0, animationName, loop);
            }
            return player;
        }

        internal void Tick(float delta, ISkeletonAnimation owner, UpdateBonesDelegate local, UpdateBonesDelegate world, UpdateBonesDelegate complete)
        {
            state.Update(delta);
            local?.Invoke(owner);
            world?.Invoke(owner);
            complete?.Invoke(owner);
        }
    }

    public class SkeletonGraphic : MaskableGraphic, ISkeletonComponent, IAnimationStateComponent, ISkeletonAnimation
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public bool initialFlipX, initialFlipY;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        public bool unscaledTime;
        public bool freeze;

        SkeletonPlayer player;
        readonly MeshGenerator meshGenerator = new MeshGenerator();

        public event UpdateBonesDelegate UpdateLocal, UpdateWorld, UpdateComplete;

        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;

        public SkeletonData SkeletonData => skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null;

        public MeshGenerator MeshGenerator => meshGenerator;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return player.state;
            }
        }

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return player.skeleton;
            }
        }

        public void Initialize(bool overwrite)
        {
            if (player == null || overwrite)
            {
                player = SkeletonPlayer.Create(this, startingAnimation, startingLoop);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (skeletonDataAsset != null)
            {
                Initialize(false);
            }
        }

        public virtual void Update()
        {
            if (player != null && !freeze)
            {
                player.Tick((unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale, this, UpdateLocal, UpdateWorld, UpdateComplete);
            }
        }

        public void LateUpdate()
        {
        }
    }

    public class SkeletonAnimation : MonoBehaviour, ISkeletonComponent, IAnimationStateComponent, ISkeletonAnimation
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;

        SkeletonPlayer player;

        public event UpdateBonesDelegate UpdateLocal, UpdateWorld, UpdateComplete;

        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return player.state;
            }
        }

        public AnimationState state => AnimationState;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return player.skeleton;
            }
        }

        public void Initialize(bool overwrite)
        {
            if (player == null || overwrite)
            {
                // No starting animation is ever set for SkeletonAnimation here; spine-unity's
                // SkeletonAnimation plays its AnimationName, looping or not, when it initializes.
                player = SkeletonPlayer.Create(this, null, false);
            }
        }

        void Awake()
        {
            if (skeletonDataAsset != null)
            {
                Initialize(false);
            }
        }

        void Update()
        {
            if (player != null)
            {
                player.Tick(Time.deltaTime * timeScale, this, UpdateLocal, UpdateWorld, UpdateComplete);
            }
        }

        public void LateUpdate()
        {
        }
    }
}
