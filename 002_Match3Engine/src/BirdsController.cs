/*
 * Spawns passing birds once GameController exists. It loads the named PassersDataBase from
 * AssetBundlesLoader, spawns countOnScene.max birds picked by weight, and moves each one to a
 * random named spawn point.
 */
using System.Collections;
using Passers;
using UnityEngine;

public class BirdsController : MonoBehaviour
{
    public string dataBaseName;
    protected PassersDataBase dataBase;
    
    public int currentCount;
    
    private void Start()
    {
        StartCoroutine(CreateBirds());
    }
    
    private IEnumerator CreateBirds()
    {
        yield return new WaitWhile(GameControllerNotHasInstance);
        if (!AssetBundlesLoader.HasInstance)
        {
            // Without a loader nothing spawns and the coroutine ends.
            yield break;
        }
        
        dataBase = AssetBundlesLoader.Instance.GetPasserDataBase(dataBaseName) as PassersDataBase;
        // i is compared to a float, so a max of 3.5 spawns four birds.
        for (int i = 0; i < dataBase.countOnScene.max; i++)
        {
            SpawnBird(dataBase.GetRandomPasserData());
            currentCount++;
        }
    }
    
    private bool GameControllerNotHasInstance()
    {
        return !GameController.HasInstance;
    }
    
    private void SpawnBird(PassersData data)
    {
        CharacterSystem.BaseCharacter character = null;
        string startName = data.GetRandomSpawnPosition().name;
        // Each name gets the count as a suffix; the counter rises after each spawn, so the first
        // bird is "name 0".
        GameController.Instance.CreateInstanceCharacterInScene(data.characterName, data.characterName + " " + currentCount, Vector3.zero, Vector3.zero, out character, true);
        character.SetPosition(character.MovementController.pathfinder.GetNamedPoint(startName));
    }
}
