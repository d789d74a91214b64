// Stand-in for the M2H Localization package (static Language, enum LanguageCode).
// Texts come from Resources "Languages/<code>": a JSON object of sheets, each an object of key -> text.
// A key with no shipped text answers the key itself; Get(key) without a sheet looks in every sheet.
// languageFilter lists the languages shipped there. The language switched to is kept in PlayerPrefs and is the one a new
// run starts in (LoadSettingsBundleTask re-applies the language in use at boot, before the save's is applied).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public enum LanguageCode
{
    EN,
    RU,
    DE,
    FR,
    ES,
    IT,
    PT,
    JA,
    KO,
    ZH,
    TR,
    PL
}

public static class Language
{
    private const string LANGUAGES_PATH = "Languages/";
    private const string LAST_LANGUAGE_KEY = "LastLanguage";

    public static string[] languageFilter = Resources.LoadAll<TextAsset>(LANGUAGES_PATH.TrimEnd('/')).Select(x => x.name).ToArray();

    private static LanguageCode _current = LastLanguage();
    private static Dictionary<string, Dictionary<string, string>> _sheets;

    public static LanguageCode CurrentLanguage()
    {
        return _current;
    }

    public static void SwitchLanguage(string code)
    {
        LanguageCode parsed;
        if (Enum.TryParse(code, true, out parsed))
        {
            SwitchLanguage(parsed);
        }
    }

    public static void SwitchLanguage(LanguageCode code)
    {
        _current = code;
        _sheets = null;
        PlayerPrefs.SetString(LAST_LANGUAGE_KEY, code.ToString());
    }

    private static LanguageCode LastLanguage()
    {
        LanguageCode code;
        string last = PlayerPrefs.GetString(LAST_LANGUAGE_KEY, "");
        return languageFilter.Contains(last) && Enum.TryParse(last, out code) ? code : LanguageCode.EN;
    }

    public static string Get(string key)
    {
        return Get(key, null);
    }

    public static string Get(string key, string sheetTitle)
    {
        string text;
        return TryGet(key, sheetTitle, out text) ? text : key;
    }

    public static bool Has(string key, string sheetTitle)
    {
        string text;
        return TryGet(key, sheetTitle, out text);
    }

    private static bool TryGet(string key, string sheetTitle, out string text)
    {
        text = null;
        if (key == null)
        {
            return false;
        }
        // With no sheet named, the key is looked up in every sheet.
        foreach (var sheet in Sheets)
        {
            if ((sheetTitle == null || sheet.Key == sheetTitle) && sheet.Value.TryGetValue(key, out text))
            {
                return true;
            }
        }
        return false;
    }

    private static Dictionary<string, Dictionary<string, string>> Sheets
    {
        get
        {
            if (_sheets == null)
            {
                var asset = Resources.Load<TextAsset>(LANGUAGES_PATH + _current);
                _sheets = asset != null
                    ? JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(asset.text)
                    : null;
                if (_sheets == null)
                {
                    _sheets = new Dictionary<string, Dictionary<string, string>>();
                }
            }
            return _sheets;
        }
    }
}
