/*
 * Provides extension helpers for reward fly-in animations. FlyToPoint builds a three-point DOTween
 * path with a raised midpoint and returns the tween for callers to delay or join into a sequence.
 * The Get…OnGameUI methods choose the object to fly to by scene name. In "Match3Scene" the target
 * comes from the HUDController singleton, and in any other scene from the "GameUI" window of
 * UIMainController. GetItemOnGameUIByProductSource maps a product source's type to one of these
 * targets.
 */
using DG.Tweening;
using Products;
using UnityEngine;

public static class GameObjectExtensions
{
	public enum TargetObject
	{
		HEART_NOTIFICATION = 0,
		HEART_COUNTER = 1,
		MATCH3_START_BUTTON = 2
	}

	public const float DURATION = 1f;

	public static Tween FlyToPoint(this GameObject flyObject, GameObject from, GameObject to, float duration = 1f, PathType pathType = PathType.CatmullRom, PathMode pathMode = PathMode.Full3D)
	{
		var path = new Vector3[3];
		path[0] = from.transform.position;
		path[2] = to.transform.position;
		// startAbove is 1 only when the start is above the target, which lifts the middle point well
		// above both ends.
		int startAbove = ((path[0].y > path[2].y) ? 1 : 0);
		// x is the sum of both end x values times Mathf.Sin(45f)/2, about 0.425. With x running
		// from 100 to 300, the middle x is about 170, not 200.
		float x = (path[0].x + path[2].x) * Mathf.Sin(45f) / 2f;
		// With y from 100 to 300 and startAbove 0, the middle y is 400 × 0.425 ≈ 170. With startAbove 1 it is
		// 400 × 1.425 ≈ 570.
		float y = (path[0].y + path[2].y) * ((float)startAbove + Mathf.Sin(45f) / 2f);
		// The midpoint takes the target's depth, so only x and y are bent.
		float z = path[2].z;
		path[1] = new Vector3(x, y, z);
		return flyObject.transform.DOPath(path, duration, pathType, pathMode);
	}

	/// <summary>
	/// With the default delta of 0 this is exact per-axis equality. Each axis check is inclusive,
	/// so a difference equal to the delta still passes.
	/// </summary>
	public static bool ApproximatelyEqual(this Vector3 a, Vector3 b, float approximatelyDelta = 0f)
	{
		return Mathf.Abs(a.x - b.x) <= approximatelyDelta && Mathf.Abs(a.y - b.y) <= approximatelyDelta && Mathf.Abs(a.z - b.z) <= approximatelyDelta;
	}

	/// <summary>
	/// HEART_NOTIFICATION, and any value that is neither of the other two, ends at the hearts
	/// notification element of the GameUI window, whatever the scene.
	/// </summary>
	public static GameObject GetItemOnGameUI(TargetObject targetObjectType = TargetObject.HEART_NOTIFICATION)
	{
		if (targetObjectType == TargetObject.HEART_COUNTER)
		{
			return GetLivesItemOnGameUI();
		}
		if (targetObjectType == TargetObject.MATCH3_START_BUTTON)
		{
			return GetBoosterTargetItemOnGameUI();
		}
		UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
		return window.notificationsPanel.heartsNotificationElement.gameObject;
	}

	/// <summary>
	/// Types are tested in order: booster, infinity lives, then currency. A source matching none of
	/// them falls back to the hearts notification target.
	/// </summary>
	public static GameObject GetItemOnGameUIByProductSource(this ProductSource source)
	{
		if (source is BoosterSource)
		{
			return GetBoosterTargetItemOnGameUI();
		}
		if (source is InfinityLivesSource)
		{
			return GetLivesItemOnGameUI();
		}
		if (source is CurrencySource)
		{
			CurrencySource currencySource = source as CurrencySource;
			return GetCurrencyItemOnGameUI(currencySource.CurrencyType);
		}
		return GetItemOnGameUI();
	}

	public static GameObject GetCurrencyItemOnGameUI(SoftCurrencyType currencyType)
	{
		if (MonoSingleton<SceneLoader>.Instance.CurrentSceneName.Equals("Match3Scene"))
		{
			return MonoSingleton<HUDController>.Instance.currencyController.GetCurrencyItem(currencyType).GetIconTransform().gameObject;
		}
		UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
		return window.currencyController.GetCurrencyItem(currencyType).GetIcon().gameObject;
	}

	public static GameObject GetBoosterTargetItemOnGameUI()
	{
		if (MonoSingleton<SceneLoader>.Instance.CurrentSceneName.Equals("Match3Scene"))
		{
			return MonoSingleton<HUDController>.Instance.GetBoostersPlacement();
		}
		UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
		return window.levelMatch3TextElement.gameObject;
	}

	public static GameObject GetLivesItemOnGameUI()
	{
		if (MonoSingleton<SceneLoader>.Instance.CurrentSceneName.Equals("Match3Scene"))
		{
			return MonoSingleton<HUDController>.Instance.GetHeartsPlacement();
		}
		UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
		return window.heartsCountTextElement.gameObject;
	}
}
