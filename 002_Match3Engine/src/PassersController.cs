/*
 * Keeps a varying number of passer-by characters walking in the scene, taken from the database
 * named by dataBaseName. Start schedules the minimum count of delayed spawns. Each spawn picks
 * random data; if that character is already present, it retries after another delay instead. When
 * a character is removed, its entry is dropped and a replacement spawn is scheduled. On destroy,
 * all tracked characters are removed and further spawns stop.
 */
using CharacterSystem;
using System.Collections.Generic;
using UnityEngine;
using Passers;

public class PassersController : MonoBehaviour
{
	public string dataBaseName;
	protected PassersDataBase dataBase;
	public int currentCount;
	bool isDestroy;
	Dictionary <string, BaseCharacter> _characters = new Dictionary<string, BaseCharacter>();

	void Start()
	{
		// Without the asset loader the controller stays idle and dataBase stays null.
		if(!MonoSingleton <AssetBundlesLoader>.HasInstance)
			return;

		dataBase = MonoSingleton <AssetBundlesLoader>.Instance.GetPasserDataBase(dataBaseName) as PassersDataBase;
		SpawnCharacterWithDelay ((int)dataBase.countOnScene.min);
	}

	void OnDestroy()
	{
		foreach(KeyValuePair <string, BaseCharacter> kvp in _characters)
		{
			if(MonoSingleton <GameController>.HasInstance)
			{
				MonoSingleton <GameController>.Instance.RemoveCharacterFromScene(kvp.Key);
			}
			else
			{
				Destroy(kvp.Value.gameObject);
			}
		}
		isDestroy = true;
	}

	public void OnRemoveCharacter(BaseCharacter character)
	{
		if(_characters.ContainsKey(character.characterName))
		{
			_characters.Remove(character.characterName);
		}

		SpawnCharacterWithDelay ();
		currentCount--;
	}

	public void SpawnCharacter(PassersData data)
	{
		Debug.LogErrorFormat("Spawn Character:" + data.characterName);
		BaseCharacter character = null;
		string roadPointName = data.GetRandomSpawnPosition().name;
		{
			Vector3 spawnPos = PathfinderManager.Instance.ZonePathfinder(data.zone.ToString()).GetNamedPoint(roadPointName);
			MonoSingleton <GameController>.Instance.CreateCharacterInScene(data.characterName, spawnPos, Vector3.zero, out character, true);
			character.OnRemoveCharacter += OnRemoveCharacter;
			character.CharacterAI.passerData = data;

			// Characters are keyed by name, so each character name is on the scene at most once.
			_characters.Add (data.characterName, character);

			currentCount++;
		}
	}

	public void SpawnCharacter()
	{
		if(isDestroy)
		{
			return;
		}

		// currentCount counts the live spawned characters, so spawning stops at countOnScene.max.
		if(currentCount >= dataBase.countOnScene.max)
		{
			return;
		}

		PassersData data = dataBase.GetRandomPasserData();
		string characterName = data.characterName;

		if(!_characters.ContainsKey(characterName))
		{
			SpawnCharacter(data);
		}
		else
		{
			SpawnCharacterWithDelay();
		}
	}

	public void SpawnCharacterWithDelay()
	{
		float requiredDelay = dataBase.delay.GetRandom();
		InvokeHelper.Invoke(SpawnCharacter, requiredDelay); 
	}

	public void SpawnCharacterWithDelay(int count)
	{
		for(int i = 0; i < count; i++)
		{
			float requiredDelay = dataBase.delay.GetRandom();
			InvokeHelper.Invoke(SpawnCharacter, requiredDelay); 
		}
	}
}
