/*
 * Intro comic window that plays a Spine skeleton's first animation, slides a strip of panels
 * sideways and fades localized subtitles in on a timeline. OpenWindow lays out the panels, starts
 * a time-scale ramp and the animation, hooks its completion and per-update events, and then tweens
 * the strip. Animation completion or SkipButton invokes the caller's callback and closes the
 * window.
 */
using System.Collections;
using DG.Tweening;
using Spine;
using Spine.Unity;
using TMPro;

using UnityEngine;
using UnityEngine.UI;

public class UIComixIntro : UIBaseWindow
{
	private enum AnimState
	{
		STEP_1,
		STEP_2,
		STEP_3,
		STEP_4,
		STEP_5,
		STEP_6,
		STEP_7
	}

	[SerializeField]
	private Transform table;
	public AnimationCurve tableMoveEase;

	[SerializeField]
	private SkeletonGraphic skelAnim;

	protected System.Action<WindowCallbackParameters> _callback;

	public TextMeshProUGUI subtitles;

	[SerializeField]
	private string[] subtitlePhase;

	[SerializeField] 
	private float[] timeIntervals;
	private AnimState animStep;

	private float animationTime;
	private Color textColorBase;
	private Color textColorFade;
	private float targetXpoint = 4600;

	private void InitTextColorValues()
	{
		textColorFade = subtitles.color;
		textColorBase = new Color(subtitles.color.r, subtitles.color.g, subtitles.color.b, 1);
	}

	private void InitTableValues()
	{
		// Children are placed one table width apart by sibling index, and the target is minus that
		// width times half the child count, using integer division. For example, width 1000 with
		// five children gives positions 0 to 4000 and a target of -2000.
		float stepX = (table as RectTransform).rect.width;
		foreach (Transform t in table)
			t.transform.localPosition = new Vector3(stepX * t.GetSiblingIndex(), 0, 0);

		targetXpoint = (stepX * (table.childCount / 2));
		targetXpoint = -targetXpoint;
	}

	/// <summary>
	/// Raises the time scale from 0.25 by 0.002 per frame until it reaches 1.25, which takes about
	/// 500 frames.
	/// </summary>
	IEnumerator StartSpeed()
	{
		skelAnim.AnimationState.TimeScale = 0.25f;
		while (skelAnim.AnimationState.TimeScale < 1.25f)
		{
			skelAnim.AnimationState.TimeScale += 0.002f;
			yield return new WaitForEndOfFrame();
		}

		yield return null;
	}

	public override void OpenWindow(System.Action<WindowCallbackParameters> callback)
	{
		base.OpenWindow();
		InitTableValues();

		StartCoroutine("StartSpeed");
		InitTextColorValues();

		// The animation must be set before MoveTable, which reads the current track entry's
		// duration.
		StartAnim(skelAnim.SkeletonData.Animations.Items[0].Name);

		_callback = callback;
		skelAnim.AnimationState.Complete += OnComixFinished;
		skelAnim.UpdateComplete += UpdateText;
		MoveTable();
	}

	void UpdateText(ISkeletonAnimation animated)
	{
		animationTime = skelAnim.AnimationState.GetCurrent(0).AnimationTime;

		// After each skeleton update, a branch advances only when the step matches and the time is
		// past that step's interval, so at most one step advances per update; timeIntervals needs
		// at least six entries.
		if (animationTime > timeIntervals[5] && animStep == AnimState.STEP_6)
		{
			FadeOffText();
		}
		else if (animationTime > timeIntervals[4] && animStep == AnimState.STEP_5)
		{
			FadeOffText();
		}
		else if (animationTime > timeIntervals[3] && animStep == AnimState.STEP_4)
		{
			FadeOffText();
		}
		else if (animationTime > timeIntervals[2] && animStep == AnimState.STEP_3)
		{
			FadeOffText();
		}
		else if (animationTime > timeIntervals[1] && animStep == AnimState.STEP_2)
		{
			FadeOffText();
		}
		else if (animationTime > timeIntervals[0] && animStep == AnimState.STEP_1)
		{
			// The first fade-out has zero duration, so the first phrase simply fades in.
			FadeOffText(0);
		}
	}

	private void SetNewText()
	{
		// FadeOffText has already incremented animStep, so STEP_2 reads subtitlePhase[0] and
		// STEP_7 reads subtitlePhase[5].
		subtitles.text = Language.Get(subtitlePhase[(int) animStep - 1], "Common");
		FadeOnText();
	}

	private void FadeOnText(float fadeOnSpeed = 0.5f)
	{
		subtitles.DOColor(textColorBase, fadeOnSpeed);
	}

	private void FadeOffText(float fadeOffSpeed = 0.5f)
	{
		animStep++;
		subtitles.DOColor(textColorFade, fadeOffSpeed).OnComplete(() => SetNewText());
	}

	private void MoveTable()
	{
		// The strip reaches its target after 70% of the animation's length; for example, a 2 s
		// animation gives a 1.4 s move.
		table.DOLocalMoveX(targetXpoint, skelAnim.AnimationState.GetCurrent(0).Animation.Duration * 0.7f)
			.SetEase(tableMoveEase);
	}

	private void OnComixFinished(TrackEntry entry)
	{
		FinishComix();
	}

	private void FinishComix()
	{
		_callback(default(WindowCallbackParameters));
		CloseWindow();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
	}

	public void StartAnim(string animationName)
	{
		skelAnim.AnimationState.SetAnimation(0, animationName, false);
	}

	public void SkipButton()
	{
		FinishComix();
	}
}
