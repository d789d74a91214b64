/*
 * Saves and restores the scene's characters through GameController, keyed by character name.
 * LoadAllCharacters rebuilds the list from every live character, and Update refreshes existing
 * entries in place. Apply makes the scene match the list: it removes scene characters whose names
 * aren't saved, then spawns each saved one that is missing or null from its prefab name, position,
 * rotation and idle flag.
 */
using System.Collections.Generic;
using System.Linq;
using CharacterSystem;
using UnityEngine;

[System.Serializable]
public class CharacterData : BaseData
{
    public List<SCharacter> сharacters = new List<SCharacter>();
    public List<SParticle> particles = new List<SParticle>();

    /// <summary>
    /// Entries whose character no longer exists keep their last saved values, because the copy
    /// helper returns early on null.
    /// </summary>
    public override void Update()
    {
        for (int i = 0; i < сharacters.Count; i++)
        {
            SCharacter saveCharacter = сharacters[i];
            BaseCharacter gameCharacter = MonoSingleton<GameController>.Instance.GetCharacterByName(saveCharacter.CharacterName);

            UpdateSaveCharacterByGameCharacter(saveCharacter, gameCharacter);
        }
    }

    public void UpdateSaveCharacterByGameCharacter(SCharacter saveCharacter, BaseCharacter gameCharacter)
    {
        if (gameCharacter == null)
        {
            return;
        }

        saveCharacter.Position = gameCharacter.GetPosition();
        saveCharacter.Rotation = gameCharacter.GetRotation();
        
        // Idle is saved as on only when the character has an AI component and it is enabled;
        // having no AI counts as off.
        bool idleEnabled = gameCharacter.CharacterAI != null && gameCharacter.CharacterAI.IsEnabled;
        saveCharacter.IdleEnabled = idleEnabled;
        
        // The game object's name becomes the prefab name that Apply spawns from; Apply falls back
        // to the character name when it is empty.
        saveCharacter.PrefabName = gameCharacter.gameObject.name;
        saveCharacter.CharacterName = gameCharacter.characterName;
    }

    public void LoadAllCharacters()
    {
        // Starts from empty so characters gone from the scene drop out; null entries in the scene
        // dictionary are skipped.
        сharacters.Clear();

        var allCharacters = MonoSingleton<GameController>.Instance.GetAllCharacters();

        foreach (var character in allCharacters)
        {
            if (character.Value == null)
            {
                continue;
            }

            SCharacter saveCharacter = new SCharacter();
            UpdateSaveCharacterByGameCharacter(saveCharacter, character.Value);

            сharacters.Add(saveCharacter);
        }
    }

    public override void Apply()
    {
        var characters = MonoSingleton<GameController>.Instance.GetAllCharacters();

        // Runs before the spawn loop, so only characters absent from the list are removed. A saved
        // name whose scene value is null keeps its key here and is respawned below.
        RemoveUnusedCharacters();

        for (var i = 0; i < сharacters.Count; i++)
        {
            SCharacter character = сharacters[i];

            if (characters.ContainsKey(character.CharacterName) && characters[character.CharacterName] != null)
            {
                continue;
            }

            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.LogFormat("Spawning {0}", character.CharacterName);
            }

            string preafbName = character.PrefabName;
            if (string.IsNullOrEmpty(character.PrefabName))
            {
                preafbName = character.CharacterName;
            }
            MonoSingleton<GameController>.Instance.CreateCharacterInScene(preafbName, character.Position, character.Rotation,
                character.IdleEnabled);
            
            // Looked up by character name, the key the scene registers characters under.
            MonoSingleton<GameController>.Instance.GetCharacterByName(character.CharacterName).SetDefaultSkin();
        }
    }

    private void RemoveUnusedCharacters()
    {
        var characters = MonoSingleton<GameController>.Instance.GetAllCharacters();
        var charNames = new List<string>();

        foreach (SCharacter character in сharacters)
        {
            charNames.Add(character.CharacterName);
        }

        // Example: scene keys A, B, C and saved names A, C leave B to remove.
        var removeNames = characters.Keys.Except(charNames).ToList();

        foreach (var name in removeNames)
        {
            MonoSingleton<GameController>.Instance.RemoveCharacterFromScene(name);
        }
    }

    [System.Serializable]
    public class SCharacter
    {
        public string CharacterName;
        public string PrefabName;
        public bool IdleEnabled;
        public Vector3 Position;
        public Vector3 Rotation;
    }

    [System.Serializable]
    public class SParticle
    {
        public string ParticleName;
        public string PrefabName;
        public Vector3 Position;
        public Vector3 Rotation;
    }
}
