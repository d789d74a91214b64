using UnityEngine;

/// <summary>
/// A character or object on the dialogue window that cutscene dialogue moves and re-skins.
/// </summary>
public abstract class BaseDialogueGameObject : MonoBehaviour
{
    public abstract void DoAction(DialogueObjectActionType actionType, string actionValue);

    public abstract void ChangeCharacterImage(DialogueGameObjectSpriteType spriteType, GameObject prefab);

    public abstract bool IsActionPlaying();
}
