/*
 * Builds and runs one puzzle from PuzzleItemData. StartPuzzleGame first removes the previous
 * puzzle's children. It then creates the background, the cells under "Cells", subscribes each
 * cell's onItemSet to CheckComplete, creates the pieces under "Items", and checks once.
 * OnPuzzleCompleted fires whenever a check finds every cell holding its correct piece. Finish
 * removes the objects and plays the puzzle's cutscene. Sprites are assigned only when a
 * PuzzleController instance exists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Puzzle
{
    public class PuzzleMinigameLogic : MonoBehaviour
    {
        public PuzzleItemData puzzle;

        public System.Action OnPuzzleCompleted;

        private Camera puzzleCamera;

        private List<PuzzleCell> cells = new List<PuzzleCell>();

        /// <summary>
        /// Runs once per start, on the freshly created cells, so each cell gets exactly one
        /// handler.
        /// </summary>
        private void SetCellsCallback()
        {
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].onItemSet += CheckComplete;
            }
        }

        /// <summary>
        /// With no cells this returns true, so a puzzle without cells reports completion at once.
        /// </summary>
        private bool IsMinigameCompleted()
        {
            for (int i = 0; i < cells.Count; i++)
            {
                if (!cells[i].IsCorrectItem())
                {
                    return false;
                }
            }
            return true;
        }

        [ContextMenu("Start puzzle")]
        public void StartPuzzle()
        {
            StartPuzzleGame(puzzle);
        }

        public void StartPuzzleGame(PuzzleItemData puzzle)
        {
            DeletePuzzleObjects();
            this.puzzle = puzzle;
            base.gameObject.name = puzzle.name;
            // The camera is fetched before GenerateItems, because each piece stores it for drag
            // raycasts.
            puzzleCamera = GetCamera();
            GenerateBackground();
            GenerateCells();
            // Must follow GenerateCells, because it walks the list that GenerateCells fills.
            SetCellsCallback();
            GenerateItems();
            // The initial check covers a puzzle that is already complete on start, such as one
            // with no cells.
            CheckComplete();
        }

        private void GenerateBackground()
        {
            GameObject obj = Object.Instantiate(ResourceManager.GetResource<GameObject>("Puzzle", "PuzzleBackground"), base.transform);
            SpriteRenderer component = obj.GetComponent<SpriteRenderer>();
            if (MonoSingleton<PuzzleController>.HasInstance)
            {
                component.sprite = MonoSingleton<PuzzleController>.Instance.puzzleSpriteDataBase.GetAsset(puzzle.backgroundSpriteName);
            }
        }

        private void GenerateCells()
        {
            // Drops references to the old cells. Their objects were destroyed by
            // DeletePuzzleObjects.
            cells.Clear();
            GameObject gameObject = new GameObject("Cells");
            gameObject.transform.parent = base.transform;
            for (int i = 0; i < puzzle.cells.Count; i++)
            {
                GameObject gameObject2 = Object.Instantiate(ResourceManager.GetResource<GameObject>("Puzzle", "PuzzleCell"), gameObject.transform);
                gameObject2.name = $"Cell_{i}";
                PuzzleCell component = gameObject2.GetComponent<PuzzleCell>();
                component.Init(puzzle.cells[i]);
                cells.Add(component);
                PolygonCollider2D component2 = gameObject2.GetComponent<PolygonCollider2D>();
                // The collider takes its outline from the data points, so the release raycast hits
                // the cell's real shape.
                component2.points = puzzle.cells[i].points;
            }
        }

        private void GenerateItems()
        {
            GameObject gameObject = new GameObject("Items");
            gameObject.transform.parent = base.transform;
            for (int i = 0; i < puzzle.items.Count; i++)
            {
                GameObject gameObject2 = Object.Instantiate(ResourceManager.GetResource<GameObject>("Puzzle", "PuzzleItem"), gameObject.transform);
                gameObject2.name = $"Item_{i}";
                PuzzleItem component = gameObject2.GetComponent<PuzzleItem>();
                component.Init(puzzle.items[i], puzzleCamera);
                PolygonCollider2D component2 = gameObject2.GetComponent<PolygonCollider2D>();
                // The piece's collider gets its own shape from the data, so drag events start only
                // on its outline.
                component2.points = puzzle.items[i].points;
                SpriteRenderer component3 = gameObject2.GetComponent<SpriteRenderer>();
                if (MonoSingleton<PuzzleController>.HasInstance)
                {
                    component3.sprite = MonoSingleton<PuzzleController>.Instance.puzzleSpriteDataBase.GetAsset(puzzle.items[i].spriteName);
                }
            }
        }

        private void CheckComplete()
        {
            if (IsMinigameCompleted())
            {
                EventHelper.SafeCall(OnPuzzleCompleted);
            }
        }

        public void Finish()
        {
            DeletePuzzleObjects();
            puzzle.PlayCutscene();
        }

        private Camera GetCamera()
        {
            // Falls back to Camera.main when no CameraController instance exists.
            return CameraController.Instance != null ? CameraController.Instance.PuzzleCamera : Camera.main;
        }

        [ContextMenu("Delete puzzle objects")]
        public void DeletePuzzleObjects()
        {
            // GetComponentsInChildren returns this transform and all active descendants. Filtering
            // to direct children destroys each subtree once, through its root.
            Transform[] componentsInChildren = GetComponentsInChildren<Transform>();
            List<Transform> list = new List<Transform>();
            Transform[] array = componentsInChildren;
            foreach (Transform transform in array)
            {
                if (transform.parent == base.transform)
                {
                    list.Add(transform);
                }
            }
            foreach (Transform item in list)
            {
                // DestroyImmediate removes the objects at once, so StartPuzzleGame can rebuild in
                // the same call. Children are gathered into a list first, so nothing is destroyed
                // while the array is walked.
                Object.DestroyImmediate(item.gameObject);
            }
        }
    }
}
