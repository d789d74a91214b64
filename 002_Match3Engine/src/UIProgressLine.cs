/*
 * Draws progress as a line of state elements. SetData stores the values and adds element clones.
 * Each element gets a state from its index against needValue, and the layout positions the element
 * transforms along the line. Optionally, a two-colour gradient is split at needValue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class UIProgressLine : UIProgress 
{
    public UILineRendererLayout layout;
    public UIEventStateElement prefab;
    
    [Header("Gradient")]
    public bool useGradient = false;
    public Color keyColor;
    public Color key2Color = Color.white;

    public List<UIEventStateElement> elements = new List<UIEventStateElement>();

    protected int maxValue;
    protected int needValue;
    protected int oldValue;
    protected bool needAnimation;

    public override void SetData(int maxValue, int needValue, int oldValue, bool needAnimation, bool isFull = false)
    {
        this.maxValue = maxValue;
        this.needValue = needValue;
        this.oldValue = oldValue;
        this.needAnimation = needAnimation;

        InstantiateElements();
        SetElementsState();

        SetLineRendererGradient();
    }

    protected virtual void InstantiateElements()
    {
        if (elements.Count < maxValue)
        {
            var startSize = elements.Count;
            // Clones are added until there are maxValue - 1 elements: with none and maxValue 5,
            // the loop runs 5 - 0 - 1 = 4 times. Existing elements are kept and never removed.
            for (int i = 0; i < maxValue - startSize - 1; i++)
            {
                var item = prefab.InstantiateClone(prefab, layout.transform, Sibling.SetAsLastSibling);
                item.gameObject.SetActive(true);
                elements.Add(item);
            }
        }
    }

    protected virtual void SetElementsState()
    {
        var transforms = new List<Transform>();
        for (int i = 0; i < elements.Count; i++)
        {
            var state = State(i, needValue);
            // Labels count from 1, while the state uses the zero-based index.
            elements[i].SetState(state, i + 1);
            transforms.Add(elements[i].transform);
        }

        layout.Childrens = transforms;
    }

    protected virtual void SetLineRendererGradient()
    {
        if(useGradient)
        {
            // The keyColor part ends at needValue / (maxValue - 2): with maxValue 5 and needValue
            // 1, keyColor runs to 1/3 and then blends into key2Color at 1.
            float val = (float)needValue / (float)(maxValue - 2);
            layout.lineRenderer.Gradient.colorKeys = new GradientColorKey[]
            {
                new GradientColorKey(keyColor,0),
                new GradientColorKey(keyColor,val),
                new GradientColorKey(key2Color,1)
            };
        }
    }

    public int State(int value, int needValue)
    {
        // Indices below needValue give 2, the index equal to it gives 1, and higher indices give
        // 0.
        if (value < needValue)
        {
            return 2;
        }
        else if (value == needValue)
        {
            return 1;
        }

        return 0;
    }
}
