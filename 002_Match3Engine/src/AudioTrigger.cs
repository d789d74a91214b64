/*
 * Plays the inherited emitter sound when the object is clicked.
 */
using UnityEngine.EventSystems;

public class AudioTrigger : AudioEmitter, IPointerClickHandler
{                
    public void OnPointerClick(PointerEventData eventData) 
    {         
        PlayUISound();
    }
}
