/*
 * Bundles eight Unity pointer and drag handler interfaces, plus an extra OnPointerPress method.
 */
using UnityEngine.EventSystems;

public interface IPointerEventsHandler : IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    void OnPointerPress(PointerEventData eventData);
}
