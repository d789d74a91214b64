/*
 * Spawns a random prefab from the inherited objects array as a child placed at localOffset. It
 * tracks each spawned copy so that HideAll can destroy them all and clear the list.
 */
using UnityEngine;

public class InstantiateRandomObject : RandomGameObject
{
	public Vector3 localOffset;

	protected System.Collections.Generic.List<GameObject> spawnedGameObjects = new System.Collections.Generic.List<GameObject>();

	/// <summary>
	/// With autoStart, earlier spawns are destroyed before base.OnEnable runs.
	/// </summary>
	protected override void OnEnable()
	{
		if (autoStart)
		{
			HideAll();
		}
		base.OnEnable();
	}

	public override void HideAll()
	{
		if (spawnedGameObjects.Count == 0)
		{
			return;
		}
		for (int i = 0; i < spawnedGameObjects.Count; i++)
		{
			UnityEngine.Object.Destroy(spawnedGameObjects[i]);
		}
		spawnedGameObjects.Clear();
	}

	public override void SetRandom()
	{
		GameObject original = objects[Random.Range(0, objects.Length)];
		GameObject item = UnityEngine.Object.Instantiate(original, base.transform, worldPositionStays: false);
		item.transform.localPosition = localOffset;
		spawnedGameObjects.Add(item);
	}
}
