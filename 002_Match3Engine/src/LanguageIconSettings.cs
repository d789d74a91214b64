using UnityEngine;

/// <summary>
/// Language menu settings asset; UIChangeLanguageMenu loads it and reads nothing from it yet.
/// </summary>
public class LanguageIconSettings : ScriptableObject
{
}
