/*
 * Setting BoosterType looks up that booster's settings. When a prefab reference exists, it
 * instantiates the prefab under layout at zero local position and unit scale, and stores it in
 * icon. Each set adds a new instance.
 */
using UnityEngine;

public class UIBonusBomb : MonoBehaviour
{
	public Transform layout;

	public Transform icon;

	private BoosterType boosterType;

	public BoosterType BoosterType
	{
		get
		{
			return boosterType;
		}
		set
		{
			boosterType = value;
			OnBoosterTypeSet();
		}
	}

	private void OnBoosterTypeSet()
	{
		BoosterItem boosterItem = MonoSingleton<GameController>.Instance.BoostersSettings.GetBoosterItem(boosterType);
		if (boosterItem != null && !string.IsNullOrEmpty(boosterItem.prefabReference))
		{
			GameObject original = ResourceManager.GetAssetByReference<GameObject>(boosterItem.prefabReference);
			icon = UnityEngine.Object.Instantiate(original.transform, layout);
			icon.localScale = Vector3.one;
			icon.localPosition = Vector3.zero;
		}
	}
}
