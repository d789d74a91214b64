/*
 * Serializable pair of a name and a UIQuestElement template, set in the inspector.
 */
using System;

[Serializable]
public class TemplateElement
{
    public string name;
    public UIQuestElement template;
}
