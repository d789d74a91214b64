/*
 * Fills a liquid bar by writing the "_Progress" float on a per-instance material, and plays
 * Animation clips on the rainbow transform. Awake must copy the material before SetFilled reads or
 * writes it. Start caches the Animation that the coroutines use. Each coroutine plays or stops a
 * clip, waits while the Animation is playing, then returns to the idle clip.
 */
using System.Collections;

using Match3Engine.Memento;

using UnityEngine;
using UnityEngine.UI;

public class EnergyBar : MonoBehaviour
{
	[SerializeField] private Image liquidImage;
	[SerializeField] private Material liquidMaterial;

	private readonly string _filledParamName = "_Progress";

	[SerializeField, Header("Animation names")] private string _idleAnimName = "RainbowOnBarIdle";
	[SerializeField] private string _flashingAnimName = "FlashingRainbowUI";
	[SerializeField] private string _bornAnimName = "RainbowBorn";

	public RectTransform rainbow;

	public Transform flyEnergyTarget;

	private Animation rainbowAnim;
	public UIDalbefenAnim dalbefenAnim;

	private const float BORN_ANIM_LENTH = 0.8f;

	private void Awake()
	{
		// Assigning a copy means progress changes affect only this bar, not the shared material
		// asset.
		var _material = new Material(liquidMaterial);
		liquidImage.material = _material;
	}

	#region Start
	void Start()
	{
		rainbowAnim = rainbow.GetComponent<Animation>();
		rainbowAnim.Play(_idleAnimName);
	}
	#endregion

	public void SetFilled(float value)
	{
		float prevProgress = liquidImage.material.GetFloat(_filledParamName);
		liquidImage.material.SetFloat(_filledParamName, value);

		// The bar flashes only when the value rises into the range above 0 and up to 0.8. From 0.3
		// to 0.5 it plays; from 0.5 to 0.3, or up to 0.9, it does not. The coroutine is started by
		// its name string, so renaming PlayFilledAnim breaks this call.
		if (value > 0.0f && value <= BORN_ANIM_LENTH && value > prevProgress)
			StartCoroutine("PlayFilledAnim");
	}
	public Vector3 GetChipBornPos() => rainbow.position;

	#region Animations
	public IEnumerator PlayFilledAnim()
	{
		rainbowAnim.Play(_flashingAnimName);
		WaitWhile wait = new WaitWhile(() => rainbowAnim.isPlaying);
		yield return wait;
		rainbowAnim.Play(_idleAnimName);
	}
	public IEnumerator StopFilledAnim()
	{
		rainbowAnim.Stop();
		WaitWhile wait = new WaitWhile(() => rainbowAnim.isPlaying);
		yield return wait;
		rainbowAnim.Play(_idleAnimName);
	}
	public IEnumerator PlayRefreshAnim()
	{
		var pool = MonoSingleton<Match3Engine.SessionAssistant>.Instance.Pool;

		pool.Pop("Glow", new Match3Engine.ObjectPool.AutoPushParticleEffect.Memento()
		{
			position = rainbow.position,
			rotation = Quaternion.identity,
		});

		rainbowAnim.Play(_bornAnimName); 
		WaitWhile wait = new WaitWhile(() => rainbowAnim.isPlaying);
		yield return wait;
		rainbowAnim.Play(_idleAnimName); 
	}
	public float BornAnimDuration()
	{
		// The born clip's length is used when it exists. Otherwise the fallback is 0.8 seconds,
		// which also applies before Start has cached the Animation.
		if (rainbowAnim != null && rainbowAnim.GetClip(_bornAnimName) != null)
		{
			return rainbowAnim.GetClip(_bornAnimName).length;
		}
		else
			return BORN_ANIM_LENTH;
	}
	#endregion

	public void HideRainbow()
	{
	}
	public void ShowRainbow()
	{
	}
}
