/*
 * Spawns the named character at this object's position and rotation each time the component is
 * enabled, and destroys that character when it is disabled.
 */
using UnityEngine;

public class CharacterLocationAsset : MonoBehaviour
{
    public string characterName;
    protected CharacterSystem.BaseCharacter m_Character;

    public void OnEnable()
    {
        // Spawning waits until the bundle loader singleton exists.
        if (!AssetBundlesLoader.HasInstance)
            return;
        
        m_Character = GameController.Instance.InstantiateCharacter(characterName, transform.position, transform.eulerAngles);
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.LogFormat("Spawn {0}", m_Character.characterName);
        }
    }

    public void OnDisable()
    {
        // Stays null if OnEnable returned early, so disabling then destroys nothing.
        if (m_Character != null)
        {
            Destroy(m_Character.gameObject);
        }
    }
}
