using System;
using System.Linq;
using System.Reflection;
using Match3Engine;
using Core.InputModule.InputAdapter;
using Match3Engine.ObjectPool;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A level of Match3Scene: the level data shipped in the settings_levels bundle, the scene's assistants, a HUD whose serialized
    // references are filled as its prefab's are, and the board's prefabs given to ContentAssistant and the pool.
    public class Match3Tests : TestWorld
    {
        // Fills each unset serialized reference with a child object carrying that component, as a prefab would.
        private static void Fill(Component c, int depth)
        {
            var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));
            foreach (var f in fields)
            {
                if (f.GetValue(c) is UnityEngine.Object o && o || typeof(UIBaseWindow).IsAssignableFrom(f.FieldType))
                {
                    continue;
                }
                if (f.FieldType == typeof(Material))
                {
                    f.SetValue(c, new Material((Shader)null));
                    continue;
                }
                var go = new GameObject(f.Name, typeof(RectTransform));
                go.transform.SetParent(c.transform);
                if (f.FieldType == typeof(GameObject))
                {
                    f.SetValue(c, go);
                }
                else if (typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    var type = f.FieldType.Assembly.GetTypes().First(t => f.FieldType.IsAssignableFrom(t) && !t.IsAbstract);
                    var child = go.GetComponent(type) ?? go.AddComponent(type);
                    f.SetValue(c, child);
                    if (depth > 0)
                    {
                        Fill(child, depth - 1);
                    }
                }
            }
        }

        private static GameObject Prefab(string name, Action<GameObject> setup, params Type[] components)
        {
            Resources.RegisterAsset("Assets/Resources/Match3/" + name, () =>
            {
                var go = new GameObject(name, components.Append(typeof(RectTransform)).ToArray());
                setup?.Invoke(go);
                return go;
            });
            return Resources.Load<GameObject>("Match3/" + name);
        }

        private static GameObject Effect(string name)
        {
            return Prefab(name, go => Fill(go.GetComponent<AutoPushParticleEffect>(), 0), typeof(AutoPushParticleEffect));
        }

        private static void Scene()
        {
            // What stays loaded under the additive Match3Scene and is saved with the level: the start scene's marketing
            // counters and the village's camera.
            new GameObject("MarketingAnalyticsController", typeof(MarketingAnalyticsController), typeof(FacebookAnalyticsSystem), typeof(AppsFlyerAnalyticsSystem));
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(KeyboardInputController), typeof(CameraController)).GetComponent<CameraController>();
            camera.inputController = camera.GetComponent<KeyboardInputController>();
            var root = new GameObject("Match3Scene");
            root.SetActive(false);
            T Add<T>() where T : Component
            {
                var go = new GameObject(typeof(T).Name);
                go.transform.SetParent(root.transform);
                return go.AddComponent<T>();
            }
            Add<ContentAssistant>().cItems.AddRange(new[] {
                Prefab("SlotEmpty", null, typeof(Slot), typeof(SlotForChip), typeof(SlotGravity), typeof(SpriteRenderer), typeof(BoxCollider2D)),
                Prefab("SimpleChip", go => go.GetComponent<SimpleChip>().animations = ScriptableObject.CreateInstance<ChipAnimations>(),
                    typeof(SimpleChip), typeof(SpriteRenderer), typeof(Animation)),
                Prefab("Bomb_R1", go => go.GetComponent<Bomb>().animations = ScriptableObject.CreateInstance<ChipAnimations>(),
                    typeof(Bomb), typeof(SpriteRenderer), typeof(Animation)),
                Prefab("Chip_Clone", null, typeof(FlyingClonedItem), typeof(SpriteRenderer)),
                Prefab("Tile_energy_effect", null) });
            Add<FieldAssistant>();
            var pool = Add<PoolManager>();
            typeof(PoolManager).GetField("pooled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pool, new[] {
                Effect(Match3Engine.Constants.MatchEffect), Effect("SparckNoize_Particle") });
            Add<SessionAssistant>().pool = pool;
            Add<AnimationAssistant>();
            Add<AudioAssistant>().gameObject.AddComponent<AudioSource>();
            Add<ControlAssistant>();
            Add<FieldCamera>().gameObject.AddComponent<Camera>();
            var hud = Add<HUDController>();
            Fill(hud, 2);
            hud.ProgressPanel.CollectSlotTemplate = Prefab("CollectSlot", go => Fill(go.GetComponent<UICollectTaskInfo>(), 1), typeof(UICollectTaskInfo));
            Add<LevelLoadController>();
            Add<GameServerAPI>().gameObject.AddComponent<GameServerUpdater>();
            root.SetActive(true);
            // The main canvas's window for a lost level, closed until then.
            var outOfMoves = new GameObject("OutOfMoves", typeof(RectTransform));
            outOfMoves.SetActive(false);
            var window = outOfMoves.AddComponent<UIOutOfMovesWindow>();
            Fill(window, 1);
            window.Pluses = new GameObject[0];
            window.Boosters = new UIBoosterInFail[0];
            UIMainController.Instance.AddWindow(window);
            // The start's part: the shipped bundle list and the settings bundles, a new player's save. The event list is
            // the one GameController.Start makes once the village has loaded; a level only reads it.
            var bundles = AssetBundlesLoader.Instance;
            bundles.StreamingBundlesStorage.LoadFromFile();
            bundles.LoadAssetBundle("settings");
            bundles.LoadAssetBundle("settings_levels");
            PlayerLoop.RunUntil(() => bundles.IsAssetBundleLoaded("settings") && bundles.IsAssetBundleLoaded("settings_levels"), 100);
            GameController.Instance.EventController = new EventController();
            GlobalStorageController.Instance.LocalStorage.GetNewLocalSaves();
            Assets.Scripts.Core.StorageController.Instance.ReadAll();
        }

        private static Chip ChipAt(int x, int y)
        {
            return FieldAssistant.main.GetSlot(x, y).GetChip();
        }

        // Levels 1 and 2 share a board where the swap of (2,2) to the right lines up three cherries in row 2;
        // level 1 wants 3 cherries in 5 moves, level 2 wants 30 in 1 move. Level 3 has a cherry at (2,3) instead,
        // so the swap of (2,2) up lines up four.
        private static void Load(int level)
        {
            Scene();
            LevelLoadController.LoadLevel(level);
            PlayerLoop.RunFrames(5);
        }

        private static void Swap(int x, int y, Side side)
        {
            ((IGameInput)ControlAssistant.main).OnPointerSwap(FieldAssistant.main.GetSlot(x, y), side);
            PlayerLoop.RunFor(3f);
        }

        [Fact]
        public void FieldIsBuiltFromTheLevelData()
        {
            Load(1);

            Assert.Equal(25, FieldAssistant.main.allSlots.Count);
            Assert.Equal(2, ChipAt(2, 2).id);
            Assert.Equal(1, ChipAt(0, 4).id);
            Assert.Equal(5, SessionAssistant.Instance.MovesCount);
        }

        [Fact]
        public void SwapThatMatchesClearsRefillsAndSpendsAMove()
        {
            Load(2);
            var cherries = new[] { ChipAt(0, 2), ChipAt(1, 2), ChipAt(3, 2) };
            var above = ChipAt(0, 3);

            Swap(2, 2, Side.Right);

            Assert.All(cherries, c => Assert.True(c == null));
            Assert.Same(above, ChipAt(0, 2));
            Assert.All(FieldAssistant.main.allSlots, s => Assert.True(s.GetChip() != null));
            Assert.Equal(0, SessionAssistant.Instance.MovesCount);
        }

        [Fact]
        public void SwapWithoutMatchGoesBackAndCostsNothing()
        {
            Load(1);
            var chip = ChipAt(0, 4);

            Swap(0, 4, Side.Right);

            Assert.Same(chip, ChipAt(0, 4));
            Assert.Equal(2, ChipAt(1, 4).id);
            Assert.Equal(5, SessionAssistant.Instance.MovesCount);
        }

        [Fact]
        public void FourInARowBecomesABomb()
        {
            Load(3);
            var cherries = new[] { ChipAt(0, 2), ChipAt(1, 2), ChipAt(2, 3), ChipAt(3, 2) };

            Swap(2, 2, Side.Top);

            Assert.All(cherries, c => Assert.True(c == null));
            Assert.Equal(1, Assert.IsType<Bomb>(ChipAt(2, 2)).Radius);
        }

        [Fact]
        public void LevelIsWonWhenItsGoalIsMet()
        {
            Load(1);

            Swap(2, 2, Side.Right);

            Assert.True(SessionAssistant.Instance.logic.IsComplete);
            Assert.True(LevelLoadController.Completed);
        }

        [Fact]
        public void LevelIsLostWhenMovesRunOut()
        {
            Load(2);

            Swap(2, 2, Side.Right);

            Assert.Equal(0, SessionAssistant.Instance.MovesCount);
            Assert.False(SessionAssistant.Instance.logic.IsComplete);
            Assert.False(SessionAssistant.Instance.isPlaying);
            Assert.True(UIMainController.Instance.GetWindow("OutOfMoves").IsWindowVisible());
        }
    }
}
