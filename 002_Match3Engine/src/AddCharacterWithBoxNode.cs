/*
 * Spawns a box prefab at the configured point, waits for the box's OnComplete event, and then
 * creates the named character at that same point. The character is turned to face the given
 * direction, its AI is paused if it has one, it is added to the storage cache, and the node
 * finishes. ForceFinish detaches the box handler before it adds the character itself, so the box
 * cannot run AddCharacter a second time later.
 */
using System;
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using UnityEngine;

[Serializable]
[NodeGroup("Character")]
public class AddCharacterWithBoxNode : ActionNode
{
    public string characterPrefabName;
    public string boxName;

    public bool destroyBox;
    public bool playAnimReversed;

    public string characterName;
    public int direction;
    public float positionx;
    public float positiony;
    public float positionUp;

    private SpawnBox spawnBox;
    private Vector3 _characterPosition;

    public override void Start()
    {
        base.Start();

        // The box and the character share this position. positionUp maps to Y and positiony maps
        // to Z.
        _characterPosition = new Vector3(positionx, positionUp, positiony);
        AddBox();
    }

    public override void ForceFinish()
    {
        base.ForceFinish();
        // The Unity object test skips unsubscribing when no box was spawned or the box has already
        // been destroyed.
        if (spawnBox)
        {
            spawnBox.OnComplete -= AddCharacter;
        }

        AddCharacter();
    }

    private void AddBox()
    {
        var prefab = AssetBundlesLoader.Instance.GetResourceAsset<GameObject>("characters", "Characters", boxName,
            "prefab");

        GameObject obj = GameObject.Instantiate(prefab);

        spawnBox = obj.GetComponent<SpawnBox>();
        spawnBox.PlayAnimReversed(playAnimReversed);

        obj.transform.position = new Vector3(_characterPosition.x, _characterPosition.y, _characterPosition.z);

        // With direction -1 the method returns before DestroyEnabled is set and before OnComplete
        // is subscribed. The character is then only added if ForceFinish runs.
        if (direction == -1)
        {
            return;
        }

        obj.transform.rotation = Quaternion.Euler(0, MovementController.GetAngleFromDirection(direction), 0);

        spawnBox.DestroyEnabled = destroyBox;

        spawnBox.OnComplete += AddCharacter;
    }

    private void AddCharacter()
    {
        // An empty or null prefab name falls back to characterName, so the prefab is loaded under
        // the character's own name.
        string prefab = characterPrefabName;
        if (string.IsNullOrEmpty(characterPrefabName))
        {
            prefab = characterName;
        }

        GameController.Instance.CreateCharacterInScene(prefab,
            new Vector3(_characterPosition.x, _characterPosition.y, _characterPosition.z), Vector3.zero, true);
        // The lookup uses characterName and not the prefab name, so the created character must
        // register under characterName to be found.
        var baseCharacter = GameController.Instance.GetCharacterByName(characterName);

        if (baseCharacter == null)
        {
            // If no character is found, the method returns without caching it and without calling
            // Finish.
            return;
        }

        var ai = baseCharacter.CharacterAI;
        // Only characters that have an AI are paused and told to ignore waypoints.
        var isMainCharacter = ai != null;

        if (isMainCharacter)
        {
            ai.Pause(true);
            baseCharacter.MovementController.SetIgnoreWaypoints(true);
        }

        if (baseCharacter.MovementController)
        {
            baseCharacter.MovementController.SetDirectionImmediate(direction);
        }
        
        StorageController.Instance.AddCharactersInCache(baseCharacter);
        Finish();
    }
}
