/*
 * Unity-side Spine contracts. They include delegates for bone-update and mesh-generation callbacks
 * and interfaces that expose an AnimationState or a Skeleton with its data asset. A buffer struct
 * carries vertex, UV and colour arrays with a count and the generator.
 */
namespace Spine.Unity
{
    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

    public delegate void MeshGeneratorDelegate(MeshGeneratorBuffers buffers);

    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }

    public interface ISkeletonAnimation
    {
        /// <summary>
        /// All three events share UpdateBonesDelegate, so each handler receives the animated
        /// object.
        /// </summary>
        event UpdateBonesDelegate UpdateLocal;
        event UpdateBonesDelegate UpdateWorld;
        event UpdateBonesDelegate UpdateComplete;
        void LateUpdate();
        Skeleton Skeleton { get; }
    }

    public interface ISkeletonComponent
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
        Skeleton Skeleton { get; }
    }

    public struct MeshGeneratorBuffers
    {
        public int vertexCount;
        public UnityEngine.Vector3[] vertexBuffer;
        public UnityEngine.Vector2[] uvBuffer;
        public UnityEngine.Color32[] colorBuffer;
        public MeshGenerator meshGenerator;
    }
}
