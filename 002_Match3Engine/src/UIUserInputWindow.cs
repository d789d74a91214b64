/*
 * Popup in which the player types a short string, such as a name, which is returned as the
 * CustomData of an Accepted callback. OpenPopup fills the title and placeholders, falling back to
 * localized defaults, and prefills the field with the given initial value or "Player". Typing is
 * filtered per character, and the submit button is greyed out while the field is empty. Submit,
 * escape and back all route through OnSubmitButtonClick, which refuses empty text and closes after
 * invoking the callback.
 */
using System;
using System.Text.RegularExpressions;
using TMPro;

using UnityEngine;
using UnityEngine.UI;


public class UIUserInputWindow : UIPopupWindow
{
	public UIAvatarController avatarController;
	public bool ignoreOutsideTaps;
	public TMP_Text titleTextElement;
	public TMP_InputField inputField;
	public TMP_Text placeHolderTitleElement;
	public TMP_Text placeHolderElement;

	public Image buttonImage;
	public Button okButton;
	public Button closeButton;
	
	private const string VALID_SYMBOLS = @"a-zA-ZА-Яа-яЁёЄєЇїÄäÖöÜüẞßÀàÂâÆæÇçÉéÈèÊêËëÎîÏïÔôŒœÙùÛûÜüŸÿàèéìíòóùúÁáÉéÍíÑñÓóÚúÜü¿¿ÇçĞğÖöŞşÜüÆæØøÅåÃÁÀÂÇÉÊÍÕÓÔÚÜãáàâçéêíõóôúü0-9_ ";
	private const string DEFAULT_NAME = "Player";
	private readonly Regex _firstNoSpaceRegex = new Regex(@"^[^ ]");
	private readonly Regex _multipleSpaces = new Regex(@"[ ]{2,}");
	private string initialValue = string.Empty;

	protected override void CreateWindow()
	{
		base.CreateWindow();
		
		UpdateSubmitButtonSprite(string.Empty);
		inputField.onValueChanged.AddListener(UpdateSubmitButtonSprite);
		// Each typed character passes through OnValidateInput before it is inserted.
		inputField.onValidateInput = OnValidateInput;
	}

	public void OnStartInputs()
	{
		inputField.text = string.Empty;
	}

	public override void TryCloseWindowByEscapeButton()
	{
		// Escape discards edits by restoring the prefilled value, then submits it unless
		// _preventEscape is set.
		inputField.text = this.initialValue;
		if (!_preventEscape)
		{
			OnSubmitButtonClick();
		}
	}
	
	public void OpenPopup(Action<PopupCallbackParameters> callback, UserInputPopupParameters parameters)
	{
		UpdateSubmitButtonSprite(string.Empty);
		
		placeHolderTitleElement.text = string.IsNullOrEmpty(parameters.PlaceholderTitle) ?
			Language.Get("EnterName", "Dialogues") : parameters.PlaceholderTitle;
		
		placeHolderElement.text = string.IsNullOrEmpty(parameters.Placeholder) ?
			Language.Get("EnterText", "Dialogues") : parameters.Placeholder;
		
		titleTextElement.text = parameters.Text;
		OpenPopup(callback);
		inputField.characterLimit = parameters.CharacterLimit;
		// An empty initial value prefills "Player", which is also the only text that
		// OnBackButtonClick submits.
		if (!string.IsNullOrEmpty(parameters.InitialValue))
		{
			inputField.text = parameters.InitialValue;
			this.initialValue = parameters.InitialValue;
		}
		else
		{
			inputField.text = DEFAULT_NAME;
			this.initialValue = DEFAULT_NAME;
		}
		avatarController.Init();
	}

	public void OnSubmitButtonClick()
	{
		if (!IsInputValid())
			return;

		if (_callback == null)
			return;

		_callback(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted, CustomData = inputField.text });

		CloseWindow();
	}

	public void OnBackButtonClick()
	{
		if (ignoreOutsideTaps)
			return;
		//чтобы избежать ситуации, когда игрок закроет окно, оставив старое имя
		if (string.Equals(inputField.text, DEFAULT_NAME))
		{
			OnSubmitButtonClick();
		}
	}
	
	private void UpdateSubmitButtonSprite(string arg0)
	{
		// The argument is ignored; the colour follows the field's current text, white when
		// non-empty and grey when empty.
		buttonImage.color = IsInputValid() ? Color.white : Color.grey;
	}


	private bool IsInputValid()
	{
		return !string.IsNullOrEmpty(inputField.text);
	}

	/// <summary>
	/// Returning '\0' rejects the character, judged against the whole resulting text. A leading
	/// space is refused, such as ' ' typed into an empty field, and so is any second consecutive
	/// space, such as ' ' after "Ann ".
	/// </summary>
	private char OnValidateInput(string text, int charIndex, char ch)
	{
		var newText = text.Insert(charIndex, ch.ToString());
		
		if (!_firstNoSpaceRegex.IsMatch(newText))
		{
			return '\0';
		}

		if (_multipleSpaces.IsMatch(newText))
		{
			return '\0';
		}

		return ch;
	}
}

/// <summary>
/// Values passed to UIUserInputWindow.OpenPopup; blank placeholder fields use localized defaults,
/// and a blank InitialValue uses "Player".
/// </summary>
public class UserInputPopupParameters
{
	public string Text { get; set; }
	public int CharacterLimit { get; set; }
	public string InitialValue { get; set; }
	public string Placeholder { get; set; }
	public string PlaceholderTitle { get; set; }

}
