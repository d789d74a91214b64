using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Базовый класс, предназначенный для анимации элементов визуалки.
/// </summary>
public class UITweenElementAnimation : MonoBehaviour
{
	/// <summary>
	/// Tween имя.
	/// </summary>
	public string animName;

	/// <summary>
	/// Цели.
	/// </summary>
	public GameObject[] goTargets;

	/// <summary>
	/// Filled once in Awake, so tweens added to targets later are not seen by IsAnimationPlaying.
	/// </summary>
	private List<DOTweenAnimation> _tweenAnimations = new List<DOTweenAnimation>();

	private void Awake()
	{
		ForEachTarget(x => _tweenAnimations.AddRange(x.GetComponents<DOTweenAnimation>()));
	}

	/// <summary>
	/// Проиграть анимацию tween'ов.
	/// </summary>
	/// <param name="animName"></param>
	public void PlayAnimation(string animName)
	{
		// Restarts every tween with this id on each target object, using DOTween's id lookup.
		ForEachTarget(x => DOTween.Restart(x, animName));
	}

	/// <summary>
	/// Проверка на проигрывание анимации tween'ов.
	/// </summary>
	/// <param name="animName"></param>
	public bool IsAnimationPlaying(string animName)
	{
		// Matches by tween id; a null animName throws here.
		return _tweenAnimations.Any(x => animName.Equals(x.id) && x.tween.IsPlaying());
	}

	private void ForEachTarget(Action<GameObject> action)
	{
		for(int i = 0; i < goTargets.Length; i++)
		{
			action.Invoke(goTargets[i]);
		}
	}
}
