/*
 * Makes a puzzle piece draggable. Drag start raises its sorting order by 5 and records its start
 * position and the offset from the pointer hit. Dragging follows the pointer through the puzzle
 * camera. On release, the piece raycasts at the pointer and snaps into a cell whose
 * correctItemIndex equals its own itemIndex. Otherwise it returns to its start. Init must run
 * before dragging, because it supplies the camera.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Puzzle
{
    public class PuzzleItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IEventSystemHandler
    {
        public int itemIndex;

        private Vector3 startPosition;

        private Vector3 offset;

        private Camera puzzleCamera;

        private SpriteRenderer itemSpriteRenderer;

        private SpriteRenderer ItemSpriteRenderer
        {
            get
            {
                return itemSpriteRenderer = itemSpriteRenderer ?? GetComponent<SpriteRenderer>();
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            SpriteRenderer itemSpriteRenderer = ItemSpriteRenderer;
            itemSpriteRenderer.sortingOrder += 5;
            // The offset keeps the grabbed point under the pointer, so the piece does not jump to
            // center on it.
            offset = transform.position - eventData.pointerCurrentRaycast.worldPosition;
            startPosition = transform.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector3 vector = puzzleCamera.ScreenToWorldPoint(eventData.position);
            // Keeps the start depth, so the piece moves only in x and y.
            SetPosition(new Vector3(vector.x, vector.y, startPosition.z), offset);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            SpriteRenderer itemSpriteRenderer = ItemSpriteRenderer;
            // Undoes the +5 from drag start, returning the piece to its normal draw order.
            itemSpriteRenderer.sortingOrder -= 5;
            Ray ray = puzzleCamera.ScreenPointToRay(eventData.position);
            RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray);
            PuzzleCell cellFromHits = GetCellFromHits(hits);
            // Only the matching cell accepts the piece. A wrong cell, or a release over no cell,
            // sends it back to where the drag began.
            if (cellFromHits != null && cellFromHits.correctItemIndex == itemIndex)
            {
                // A zero offset puts the piece exactly on the cell position.
                SetPosition(cellFromHits.transform.position, Vector3.zero);
                // Turns off the placed piece's collider, so its pointer and physics hits stop.
                EnableCollider(false);
                cellFromHits.SetItem(this);
            }
            else
            {
                SetPosition(startPosition, Vector3.zero);
            }
        }

        /// <summary>
        /// Returns the first hit, in array order, whose collider carries a PuzzleCell. Hits on
        /// other colliders, such as other pieces, are skipped.
        /// </summary>
        private static PuzzleCell GetCellFromHits(RaycastHit2D[] hits)
        {
            PuzzleCell puzzleCell = null;
            for (int i = 0; i < hits.Length; i++)
            {
                puzzleCell = hits[i].collider.GetComponent<PuzzleCell>();
                if (puzzleCell != null)
                {
                    return puzzleCell;
                }
            }
            return null;
        }

        public void SetPosition(Vector3 position, Vector3 offset)
        {
            transform.position = position + offset;
        }

        public void EnableCollider(bool isActive)
        {
            GetComponent<Collider2D>().enabled = isActive;
        }

        public void Init(PuzzleItemSettings itemSettings, Camera puzzleCamera)
        {
            transform.localPosition = itemSettings.localPosition;
            transform.localRotation = itemSettings.localRotation;
            transform.localScale = itemSettings.localScale;
            itemIndex = itemSettings.index;
            this.puzzleCamera = puzzleCamera;
        }
    }
}
