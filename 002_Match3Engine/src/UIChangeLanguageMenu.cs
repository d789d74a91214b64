/*
 * Builds one button per language in Language.languageFilter, in reverse order. Each label comes
 * from localization keys or from a fixed name, depending on the name settings. A click switches to
 * the language at that index of the same reversed list. It then refreshes every ILocalize
 * component found, updates the toggle graphics and hides the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIChangeLanguageMenu : MonoBehaviour
{
	public UILanguageButton languageBtnTmplate;

	private List<string> _languages;
	private List<UILanguageButton> btnsList;
	private LanguageIconSettings settings;
	private LanguageNameSettings nameSettings;

	void Start()
	{
		_languages = new List<string>(Language.languageFilter);
		_languages.Reverse();
		if(!settings)
			settings = ResourceManager.GetLanguageIconSettings();
		if (!nameSettings)
			nameSettings = ResourceManager.GetLanguageNameSettings();
		CreateButtons();
	}

	private void CreateButtons()
	{
		var id = 0;
		btnsList = new List<UILanguageButton>();
		foreach (var language in _languages)
		{
			var languageButton = InstantiateExtension.InstantiateClone(this, languageBtnTmplate);

			var textLocalize = languageButton.text.GetComponent<TMPLocalize>();

			var languageName = nameSettings.names.Find(x => x.code.ToString() == language);

			if (!nameSettings.isFixed)
			{
				textLocalize.sheetTitle = languageName.sheetTitle;
				textLocalize.textKey = languageName.textKey;
				textLocalize.OnLanguageSwitch();
			}
			else
			{
				languageButton.text.text = languageName.fixedName;
			}


			// Copied per iteration because id is declared outside the loop; capturing id itself
			// would give every button the final count.
			var langId = id;
			languageButton.button.onClick.AddListener(() =>
			{
				SwitchLanguage(langId);
			});

			if (language == Language.CurrentLanguage().ToString())
			{
				languageButton.toggle.isOn = true;
				// The current language starts with its toggle on and its highlight graphic hidden.
				languageButton.toggle.targetGraphic.enabled = false;
			}

			btnsList.Add(languageButton);
			id++;
		}

		// Hidden only after the loop, so the template is not shown as an extra entry beside its
		// clones.
		languageBtnTmplate.gameObject.SetActive(false);
	}

	public void SwitchLanguage(int languageIndex)
	{		
		Language.SwitchLanguage(_languages[languageIndex]);

		// FindObjectsOfType skips inactive objects, so only active localized components are
		// refreshed here.
		var components = FindObjectsOfType<Component>();

		foreach (var component in components)
		{
			if (component is ILocalize)
				((ILocalize)component).OnLanguageSwitch();
		}

		// Hides the graphic on the toggle that is on and shows it on all the others.
		for (var i = 0; i < btnsList.Count; i++)
		{
			if (btnsList[i].toggle.isOn)
				btnsList[i].toggle.targetGraphic.enabled = false;
			else
				btnsList[i].toggle.targetGraphic.enabled = true;
		}
		CloseWindow();
	}

	public void CloseWindow()
	{
		gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		gameObject.SetActive(false);
	}
}
