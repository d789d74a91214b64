/*
 * Static switches for all characters known to GameController: SetOffChars deactivates each one and
 * hides every bubble in the GameUI window, while SetOnChars reactivates them but leaves the
 * bubbles hidden. Both return at once when there is no GameController.
 */
using UnityEngine;
using CharacterSystem;

public class CharactersOnOff : MonoBehaviour
{

    public static void SetOffChars()
    {
        if (!GameController.HasInstance) return;

        var charsD = GameController.Instance.GetAllCharacters();

        foreach (var item in charsD)
        {
            // Unity's bool check skips null or destroyed entries.
            if (item.Value)
                item.Value.SetCharacterActive(false);
        }

        var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");

        if (window == null)
            return;

        window.bubbles.HideAllImmidiate();
    }

    public static void SetOnChars()
    {
        if (!GameController.HasInstance) return;

        var charsD = GameController.Instance.GetAllCharacters();

        foreach (var item in charsD)
        {
            if (item.Value)
                item.Value.SetCharacterActive(true);
        }
    }
}
