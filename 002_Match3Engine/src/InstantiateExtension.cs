using UnityEngine;

/// <summary>
/// Copies a template (a component's whole object) under a parent, by default the template's own
/// parent. The clone is shown, as a template is kept hidden beside its copies, unless setActive is false.
/// </summary>
public static class InstantiateExtension
{
    public static T InstantiateClone<T>(this Object owner, T template, Sibling sibling) where T : Object
    {
        return InstantiateClone(owner, template, null, sibling);
    }

    public static T InstantiateClone<T>(this Object owner, T template, Transform parent = null,
        Sibling sibling = Sibling.SetAsLastSibling, bool setActive = true) where T : Object
    {
        Transform templateTransform = GetTransform(template);
        if (parent == null && templateTransform != null)
        {
            parent = templateTransform.parent;
        }

        T clone = parent != null ? Object.Instantiate(template, parent) : Object.Instantiate(template);

        Transform cloneTransform = GetTransform(clone);
        if (cloneTransform != null)
        {
            if (sibling == Sibling.SetAsFirstSibling)
            {
                cloneTransform.SetAsFirstSibling();
            }
            else
            {
                cloneTransform.SetAsLastSibling();
            }
            if (setActive)
            {
                cloneTransform.gameObject.SetActive(true);
            }
        }
        return clone;
    }

    private static Transform GetTransform(Object obj)
    {
        Component component = obj as Component;
        if (component != null)
        {
            return component.transform;
        }
        GameObject go = obj as GameObject;
        return go != null ? go.transform : null;
    }
}
