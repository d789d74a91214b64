/*
 * Holds a serialized list of T2 wrappers, each of which yields its T1 asset through GetSource, and
 * looks them up by name, by position, as the last entry or all together; Extension is null unless
 * a subclass overrides it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class AssetDataBase<T1,T2> : ScriptableObject where T1 : Object where T2 : AssetBundleObject<T1>, new()
{
	
	[SerializeField] 
	private List<T2> assetDatas;

	/// <summary>
	/// Получение ассета по имени
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public T1 GetAsset(string name)
	{
		// Find returns the first wrapper whose name matches exactly, so when names repeat, later
		// entries are never reached.
		var sprite = assetDatas.Find(x => x.name == name);
		if (sprite == null)
		{
			Debug.LogErrorFormat("Not found object {0}", name);
			return null;
		}
		return sprite.GetSource();
	}


	/// <summary>
	/// Получение ассета по индексу
	/// </summary>
	public T1 GetAsset(int index)
	{
		// Valid indexes run from 0 to Count-1; with 3 entries, both 3 and -1 give null.
		if (index < 0 || index > assetDatas.Count - 1)
			return null;

		var asset = assetDatas[index];
		return asset.GetSource();
	}

	/// <summary>
	/// Возвращает количество элементов в базе
	/// </summary>
	public int Count()
	{
		return assetDatas != null ? assetDatas.Count : 0;
	}

	public T1 LastOrDefault()
	{
		var asset = assetDatas.LastOrDefault();
		if (asset != null)
		{
			return asset.GetSource();
		}

		return null;
	}

	public List<T1> GetList()
	{
		List<T1> result = new List<T1>();
		foreach (var data in assetDatas)
		{
			result.Add(data.GetSource());
		}
		return result;
	}
	
	public virtual string Extension
	{
		get
		{
			return null;
		}
	}
}
