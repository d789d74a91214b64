/*
 * Cutscene action that asks the player to type a string and stores it as the "name" user input.
 * Start localizes four texts from the textSheetKey sheet, or from "Dialogues" when that key is
 * blank, and opens the user input popup. OnTextEnter records the result when the popup submits,
 * and Update finishes the node only once the window is completely closed. ForceFinish writes the
 * localized default instead, so a skipped cutscene still leaves a name set. Dialogue text later
 * reads this value through the %name% substitution in TextUtils.
 */
namespace Assets.Scripts.Cutscene
{
	[System.Serializable, NodeGroup("UI")]
	public class SetUserStringNode : ActionNode
	{
		[UnityEngine.Tooltip("То что будет написано в строке ввода")]
		public string placeholderKey;

		[UnityEngine.Tooltip("Заголовок для вводимого поля")]
		public string placeholderTitleKey;

		[UnityEngine.Tooltip("Заголовок окна")]
		public string titleTextElementKey;

		[UnityEngine.Tooltip("То что будет введено по дефолту если игрок оставит пустую строку")]
		public string defaultValueKey;

		[UnityEngine.Tooltip("Лимит кол-ва вводимых символов")]
		public int characterLimit;


		[UnityEngine.Tooltip("Лист с которого будут браться ключи")]
		[UnityEngine.Space(10f)]
		public string textSheetKey;


		UIUserInputWindow _userInputWindow;

		string _text;
		string _defaultValue;
		string _placeholder;
		string _placeholderTitle;

		public override void Start()
		{
			base.Start();

			_userInputWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIUserInputWindow>("UserInput");

			_text = Language.Get(titleTextElementKey, string.IsNullOrEmpty(textSheetKey) ?
				"Dialogues" : textSheetKey);

			_defaultValue = Language.Get(defaultValueKey, string.IsNullOrEmpty(textSheetKey) ?
				"Dialogues" : textSheetKey);

			_placeholder = Language.Get(placeholderKey, string.IsNullOrEmpty(textSheetKey) ?
				"Dialogues" : textSheetKey);

			_placeholderTitle = Language.Get(placeholderTitleKey, string.IsNullOrEmpty(textSheetKey) ?
				"Dialogues" : textSheetKey);

			// InitialValue is the localized default; if it localizes to empty, the window prefills
			// its own fallback name instead.
			_userInputWindow.OpenPopup(OnTextEnter, new UserInputPopupParameters
			{
				Text = _text,
				CharacterLimit = characterLimit,
				InitialValue = _defaultValue,
				Placeholder = _placeholder,
				PlaceholderTitle = _placeholderTitle
			});
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void ForceFinish()
		{
			// The default is stored before the base force-finish, so later nodes can already read
			// it.
			SetDefaultValue();
			base.ForceFinish();
		}

		public override void Update()
		{
			if (_userInputWindow.IsWindowCompletelyClosed())
			{
				Finish();
			}
		}
		
		private void OnTextEnter(PopupCallbackParameters obj)
		{
			// A null, empty or non-string result falls back to _defaultValue; for example,
			// submitting "" stores the localized default.
			var textEntered = obj.CustomData as string;
			MonoSingleton<GameController>.Instance.SetUserInput("name", 
				string.IsNullOrEmpty(textEntered) ? _defaultValue : textEntered);
		}

		private void SetDefaultValue()
		{
			MonoSingleton<GameController>.Instance.SetUserInput("name", _defaultValue);
		}
	}
}
