using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
	/// <summary>
	/// The scene's table of board prefabs; GetItem makes a copy of the prefab with that name.
	/// </summary>
	public class ContentAssistant : MonoBehaviour
	{
		public static ContentAssistant main;

		public List<GameObject> cItems = new List<GameObject>();

		private Dictionary<string, GameObject> _content;

		private void Awake()
		{
			main = this;
			BuildTable();
		}

		private void BuildTable()
		{
			_content = new Dictionary<string, GameObject>();
			foreach (var item in cItems)
			{
				if (item && !_content.ContainsKey(item.name))
					_content.Add(item.name, item);
			}
		}

		public bool HasItem(string key)
		{
			if (_content == null || _content.Count != cItems.Count)
				BuildTable();
			return _content.ContainsKey(key);
		}

		/// <summary>
		/// The copy keeps the prefab's name, since pieces are found by name on the board. Null and
		/// an error when the table has no such prefab.
		/// </summary>
		public GameObject GetItem(string key)
		{
			if (!HasItem(key))
			{
				Debug.LogError("ContentAssistant: no prefab named " + key);
				return null;
			}
			var item = Instantiate(_content[key]);
			item.name = key;
			if (!item.activeSelf)
				item.SetActive(true);
			return item;
		}

		public GameObject GetItem(string key, Vector3 position)
		{
			var item = GetItem(key);
			if (item)
				item.transform.position = position;
			return item;
		}

		public T GetItem<T>(string key) where T : Component
		{
			var item = GetItem(key);
			return item ? item.GetComponent<T>() : null;
		}

		public T GetItem<T>(string key, Vector3 position) where T : Component
		{
			var item = GetItem(key, position);
			return item ? item.GetComponent<T>() : null;
		}
	}
}
