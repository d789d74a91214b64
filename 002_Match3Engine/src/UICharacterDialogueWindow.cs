/*
 * Dialogue window for cutscenes. It shows the speaker's name and types out localized text one
 * character at a time, uses the speech bubble owned by the game UI window, and hosts named
 * dialogue objects that are instantiated from Resources on first use and cached by name. The
 * accept flow works in steps: a click first completes any text still typing, and a later click
 * runs the callback stored by ShowAcceptButton. Skip forwards once to the ActionManager until the
 * panel is hidden again. Closing the window hides the panel and destroys every cached dialogue
 * object, and a single background prefab instance can be swapped under backRoot.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UICharacterDialogueWindow : UIBaseWindow
{
	public Image characterImage;
	public Image secondCharacterImage;
	public Image backImage;
	public TMP_Text characterNameTextElement;
	public TMP_Text characterNameRightTextElement;
	public TMP_Text dialogueTextElement;
	public GameObject goCharacterNameLeft;
	public GameObject goCharacterNameRight;
	public Button goAcceptButton;
	public GameObject skipButton;
	public Button fullscreenAcceptButton;
	public Transform dialogueObjectsRoot;
	public Transform backRoot;
	public UITweenMoveAnimation dialogueAnimation;
	[SerializeField]
	private Image _raycastBlocker;
	private UIDialogueBubble _dialogueBubble;
	private Action _acceptButtonClick;
	private Tweener dialogueTweeneer;
	private SkeletonGraphic _skeletonGraphic;
	private PlayDialogueAnimationParams _playParams;
	/// <summary>
	/// Blocks repeated skip clicks; HideDialoguePanel and the end of the hide animation clear it.
	/// </summary>
	private bool _skipButtonPressed;
	/// <summary>
	/// Cache of dialogue objects keyed by the prefab name under "DialogueGO/"; CreateDialogueGO
	/// fills it and ClearDialogueObjects empties it.
	/// </summary>
	private Dictionary<string, BaseDialogueGameObject> _dialogueObjects = new Dictionary<string, BaseDialogueGameObject>();
	private GameObject _backgroundGO;
	private Image _fullScreenSkipImage;

	public bool IsDialoguePanelShown { get; private set; }

	/// <summary>
	/// Fetched from the game UI window on first access and kept after that.
	/// </summary>
	public UIDialogueBubble DialogueBubble
	{
		get
		{
			if (_dialogueBubble == null)
			{
				_dialogueBubble = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").dialogueBubble;
			}
			return _dialogueBubble;
		}
	}

	/// <summary>
	/// Holds "continue" after an accept click and "skip" after a skip click. The value is set even
	/// when the accept click ends up doing nothing.
	/// </summary>
	public string DialogAction { get; private set; }

	protected override void CreateWindow()
	{
		// The Image must be cached before the panel is hidden, because ToggleFullScreenSkip writes
		// to it.
		_fullScreenSkipImage = fullscreenAcceptButton.GetComponent<Image>();
		base.CreateWindow();
		HideDialoguePanel(true);
	}

	public override void CloseWindow()
	{
		// The panel is hidden before the objects are destroyed, so each object first receives a
		// Hide action.
		base.CloseWindow();
		HideDialoguePanel(true);
		ClearDialogueObjects();
	}

	public void OpenCutScene()
	{
		OpenWindowInQueue();
		// Accept and full-screen skip stay disabled until ShowAcceptButton turns them on.
		goAcceptButton.interactable = false;
		ToggleFullScreenSkip(false);
	}

	private void ToggleFullScreenSkip(bool active)
	{
		fullscreenAcceptButton.interactable = active;
		// Switching raycastTarget off as well means the full-screen image no longer catches clicks
		// while disabled.
		_fullScreenSkipImage.raycastTarget = active;
	}

	public void ShowDialoguePanel()
	{
		dialogueAnimation.ShowElement(UIAnimationMode.Force);
		IsDialoguePanelShown = true;
	}

	public void HideCutScene()
	{
		HideDialoguePanel(true);
		CloseWindow();
	}

	public void HideDialoguePanel(bool immediately = false)
	{
		// The mapping is inverted from the parameter name: true selects Force and false selects
		// Immediate.
		dialogueAnimation.HideElement(!immediately ? UIAnimationMode.Immediate : UIAnimationMode.Force);
		// Every call adds a handler and each completed hide removes one, so calls made before a
		// hide completes can leave extra handlers attached.
		dialogueAnimation.OnHideCompete += new Action(OnDialoguePanelHided);
		HideAllDialogueObjects();
		IsDialoguePanelShown = false;
		_skipButtonPressed = false;
	}

	private void OnDialoguePanelHided()
	{
		// Clears the skip guard again at the end of the hide animation, in case a skip was pressed
		// while the panel was closing.
		dialogueAnimation.OnHideCompete -= new Action(OnDialoguePanelHided);
		_skipButtonPressed = false;
	}

	public void ShowDialogText(string characterName, string textKey, DialogueNamePosition namePosition = DialogueNamePosition.Left)
	{
		var character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName);
		// The "..." bubble appears only when the speaker exists as a game character; the name and
		// text are shown in either case.
		if (character != null)
		{
			var bubbleSettings = new UIBubbles.BubbleSettings();
			bubbleSettings.character = character;
			bubbleSettings.text = "...";
			DialogueBubble.Show(bubbleSettings);
		}

		SetNameText(characterName, namePosition);

		string text = Language.Get(textKey, "Dialogues");
		// Placeholders in the localized text are replaced with user input before the length is
		// measured, so timing follows the text as shown.
		text = TextUtils.ReplaceDialogueTextByUserInput(text);
		dialogueTextElement.text = string.Empty;
		// Reveal time is 0.02 seconds per character; for example, a 150-character line takes 3
		// seconds to type out.
		float dialogSpeed = text.Length * 0.02f;
		// The cast requires the assigned text element to be a TextMeshProUGUI and throws for any
		// other TMP_Text.
		TextMeshProUGUI dialogueTextElementTMP = (TextMeshProUGUI)dialogueTextElement;
		dialogueTextElementTMP.text = text;
		dialogueTextElementTMP.maxVisibleCharacters = 0;
		dialogueTweeneer = dialogueTextElementTMP.DOMaxVisibleCharacters(text.Length, dialogSpeed);
		dialogueTweeneer.Play<Tweener>();
	}

	public void ShowAcceptButton(Action acceptButtonClick)
	{
		goAcceptButton.interactable = true;
		ToggleFullScreenSkip(true);
		// The callback is kept until a later accept click runs it or HideAcceptButton clears it.
		_acceptButtonClick = acceptButtonClick;
	}

	public void HideAcceptButton()
	{
		goAcceptButton.interactable = false;
		ToggleFullScreenSkip(false);
		_acceptButtonClick = null;
	}

	public bool OnAcceptedButtonClick()
	{
		DialogAction = "continue";
		// First priority: a click while text is still typing only completes the text and keeps the
		// stored callback.
		if(dialogueTweeneer != null && dialogueTweeneer.IsActive() && dialogueTweeneer.IsPlaying())
		{
			dialogueTweeneer.Complete();
			return true;
		}
		if (_acceptButtonClick != null)
		{
			// The button is hidden after the callback runs, so a callback that calls
			// ShowAcceptButton again has its new callback cleared.
			_acceptButtonClick();
			HideAcceptButton();
			return true;
		}
		// With no callback, an enabled accept button simply closes; false means the click had no
		// effect.
		if (goAcceptButton.interactable)
		{
			HideAcceptButton();
			return true;
		}
		return false;
	}

	public void OnSkipButtonClick()
	{
		if(_skipButtonPressed)
		{
			return;
		}
		_skipButtonPressed = true;
		DialogAction = "skip";
		// Hands the skip to the ActionManager, which decides which dialogue actions to end.
		MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.SkipDialogActions();
	}

	public void PlayDialogueAnimation(string dialogueObjectName, DialogueObjectActionType type, string actionValue)
	{
		// Creates the named object on first use, so a wrong name fails while loading the prefab.
		BaseDialogueGameObject dialogueGO = GetDialogueGO(dialogueObjectName);
		dialogueGO.DoAction(type, actionValue);
	}

	public void PlayDialogueAnimation(string dialogueObjectName, PlayDialogueAnimationParams playParams)
	{
		_playParams = playParams;
		// Both animation names are required; if either is missing, the call logs and returns
		// before it touches any object.
		if (string.IsNullOrEmpty(_playParams.StartAnimName) || string.IsNullOrEmpty(_playParams.IdleAnimName))
		{
			Debug.LogError("playParams IsNullOrEmpty", this);
			return;
		}

		BaseDialogueGameObject dialogueGO = GetDialogueGO(dialogueObjectName);

		// The Spine graphic may sit anywhere under the dialogue object; without one the call stops
		// after logging.
		_skeletonGraphic = dialogueGO.GetComponentInChildren<SkeletonGraphic>();
		if (_skeletonGraphic == null)
		{
			Debug.LogError("skeletonGraphic == null", this);
			return;
		}

		SetStartAnim();
	}

	private void SetStartAnim()
	{
		// Track 0 plays the start animation once and then queues the idle animation on a loop,
		// delayed by the start animation's duration.
		_skeletonGraphic.AnimationState.SetAnimation(0, _playParams.StartAnimName, false);
		_skeletonGraphic.AnimationState.AddAnimation(0, _playParams.IdleAnimName, true, _skeletonGraphic.SkeletonData.FindAnimation(_playParams.StartAnimName).duration);
	}

	public void ChangeDialogueSprite(string dialogueObjectName, DialogueGameObjectSpriteType spriteType, string spriteName)
	{
		BaseDialogueGameObject dialogueGO = GetDialogueGO(dialogueObjectName);
		// Looks in local resources first and falls back to the common asset bundle only when that
		// lookup returns null.
		GameObject prefab = ResourceManager.GetResource<GameObject>("DialoguePrefabs", spriteName)
			?? MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<GameObject>("commonresources", "DialoguePrefabs", spriteName, "prefab", true);
		dialogueGO.ChangeCharacterImage(spriteType, prefab);
	}

	public bool IsAnimationPlaying(string dialogueObjectName)
	{
		BaseDialogueGameObject baseDialogueGameObject;
		// Returns false for a name that was never created and does not create it.
		return _dialogueObjects.TryGetValue(dialogueObjectName, out baseDialogueGameObject) && baseDialogueGameObject.IsActionPlaying();
	}

	private void SetNameText(string character, DialogueNamePosition namePosition = DialogueNamePosition.Left)
	{
		// Only one name label is active at a time; any other position value leaves both labels as
		// they were.
		switch (namePosition)
		{
			case DialogueNamePosition.Left:
				characterNameTextElement.text = GetLocalizedCharacterName(character);
				goCharacterNameLeft.SetActive(true);
				goCharacterNameRight.SetActive(false);
				break;
			case DialogueNamePosition.Right:
				characterNameRightTextElement.text = GetLocalizedCharacterName(character);
				goCharacterNameLeft.SetActive(false);
				goCharacterNameRight.SetActive(true);
				break;
		}
	}

	private string GetLocalizedCharacterName(string character)
	{
		// Looks up "CharacterName.<character>" in the Dialogues table; for example, "Hero" becomes
		// "CharacterName.Hero".
		return Language.Get(string.Format("CharacterName.{0}", character), "Dialogues");
	}

	private BaseDialogueGameObject GetDialogueGO(string dialogueObjectName)
	{
		// Objects are created lazily, so each name is instantiated at most once until
		// ClearDialogueObjects runs.
		if(!_dialogueObjects.ContainsKey(dialogueObjectName))
		{
			CreateDialogueGO(dialogueObjectName);
		}
		return _dialogueObjects[dialogueObjectName];
	}

	private void CreateDialogueGO(string dialogueObjectName)
	{
		GameObject prefab = Resources.Load<GameObject>("DialogueGO/" + dialogueObjectName);
		BaseDialogueGameObject character = UnityEngine.Object.Instantiate(prefab).GetComponent<BaseDialogueGameObject>();
		// Passing false keeps the prefab's local layout instead of its world position under the
		// root.
		character.transform.SetParent(dialogueObjectsRoot, false);
		_dialogueObjects.Add(dialogueObjectName, character);
		SetRootDirty();
	}

	private void SetRootDirty()
	{
		// Turning the root off and on again re-runs OnDisable and OnEnable across its hierarchy,
		// so children refresh after one is added.
		dialogueObjectsRoot.gameObject.SetActive(false);
		dialogueObjectsRoot.gameObject.SetActive(true);
	}

	private void HideAllDialogueObjects()
	{
		foreach (BaseDialogueGameObject dialogueGO in _dialogueObjects.Values)
		{
			// Objects are hidden but stay cached for reuse; only ClearDialogueObjects destroys
			// them.
			dialogueGO.DoAction(DialogueObjectActionType.Hide, string.Empty);
		}
	}

	private void ClearDialogueObjects()
	{
		foreach (BaseDialogueGameObject dialogueGO in _dialogueObjects.Values)
		{
			UnityEngine.Object.Destroy(dialogueGO.gameObject);
		}
		// After clearing, the next request for any name instantiates a fresh prefab.
		_dialogueObjects.Clear();
	}

	public void AcceptButtonClick()
	{
		// Ignores whether the click had any effect.
		OnAcceptedButtonClick();
	}

	public override void TryCloseWindowByEscapeButton()
	{
		// The escape key acts as an accept click rather than closing the window.
		AcceptButtonClick();
	}

	public void ChangeBackgroundSprite(DialogueObjectActionType type, string spriteName)
	{
		// Hide removes the current background; a prefab that is not found also ends with no
		// background.
		if (type == DialogueObjectActionType.Hide)
		{
			SetBackground(null);
			return;
		}
		GameObject prefab = ResourceManager.GetResource<GameObject>("DialoguePrefabs", spriteName)
			?? MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<GameObject>("commonresources", "DialoguePrefabs", spriteName, "prefab", true);
		SetBackground(prefab);
		
	}

	public void SetBackground(GameObject prefab)
	{
		if(_backgroundGO != null)
		{
			// The old instance is always destroyed first, so at most one background exists under
			// backRoot.
			UnityEngine.GameObject.Destroy(_backgroundGO);
		}
		if (prefab == null)
		{
			return;
		}
		_backgroundGO = UnityEngine.GameObject.Instantiate(prefab);
		if (_backgroundGO != null)
		{
			_backgroundGO.transform.SetParent(backRoot, false);
			SetBackgroundDirty();
		}
	}

	private void SetBackgroundDirty()
	{
		backRoot.gameObject.SetActive(false);
		backRoot.gameObject.SetActive(true);
	}

	public void SetSkipButtot(bool active)
	{
		skipButton.SetActive(active);
	}

	/// <summary>
	/// PlayDialogueAnimation rejects these parameters unless both names are non-empty.
	/// </summary>
	[Serializable]
	public struct PlayDialogueAnimationParams
	{
       public string StartAnimName;
       public string IdleAnimName;

       public PlayDialogueAnimationParams(string startAnimName, string idleAnimName)
		{
			this.StartAnimName = startAnimName;
			this.IdleAnimName = idleAnimName;
       }
	}
}
