/*
 * Builds TextMeshPro rich text from two text-and-color pairs. Also defines two serializable pairs
 * that link an inspector component to a string id.
 */
using System.Collections.Generic;

public static class UITextMultyColor
{
    public const string COLOR_BROWN_KEY = "#9C3C00FF";
    public const string COLOR_RED_KEY = "#FF2020FF";
    public const string COLOR_LIGHT_RED_KEY = "#BE3B1BFF";
    public const string COLOR_WHITE = "#FFFFFFFF";

    public static string GetStringWithColorKeys(KeyValuePair<string, string> firstPartData,
                                                KeyValuePair<string, string> secondPartData)
    {
        // Each pair holds the text as Key and the color as Value. ("5 ", COLOR_RED_KEY) and
        // ("coins", COLOR_WHITE) give <color=#FF2020FF>5 <color=#FFFFFFFF>coins, with no closing
        // tags.
        return GetTagFromColor(firstPartData.Value) + firstPartData.Key +
               GetTagFromColor(secondPartData.Value) + secondPartData.Key;
    }

    private static string GetTagFromColor(string color)
    {
        const string tag = "<color=key>";
        return tag.Replace("key", color);
    }
}

[System.Serializable]
public class TextWithId
{
    public TMPLocalize localize;
    public string textId = string.Empty;

    public TextWithId()
    {
    }
}

[System.Serializable]
public class ImageWithId
{
    public UnityEngine.UI.Image image;
    public string imageId = string.Empty;

    public ImageWithId()
    {
    }
}
