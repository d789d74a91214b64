/*
 * Progress bar whose fill is a ComplexImage built from sprite parts. CreatePart records a sprite
 * part for each part, with a fill amount equal to the part's value divided by the maximum. SetData
 * swaps that list into the image, or only the full sprite part when isFull is set. When there are
 * several parts, it also hides the last part's image.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIProgressBarWithCustomTextures : UIProgressBarWithCustomParts
{
    [SerializeField]
    protected ComplexImage m_ComplexImage;
    [SerializeField]
    protected List<ComplexImage.SpritePart> m_SpriteParts;
    [SerializeField]
    protected ComplexImage.SpritePart m_FullSpritePart;

    public List<ComplexImage.SpritePart> SpriteParts
    {
        get
        {
            return m_SpriteParts;
        }

        set
        {
            m_SpriteParts = value;
        }
    }

    public ComplexImage.SpritePart FullSpritePart
    {
        get
        {
            return m_FullSpritePart;
        }

        set
        {
            m_FullSpritePart = value;
        }
    }

    public override void CreatePart(int index, int value)
    {
        base.CreatePart(index, value);

        var sprites = m_ComplexImage.sprites;

        if (m_SpriteParts == null)
        {
            m_SpriteParts = new List<ComplexImage.SpritePart>();
        }

        // Part index i uses sprite i + 1, so no part is added for the last sprite. With value 5
        // and m_MaxValue 20, the fill amount is 0.25.
        if (index < sprites.Count - 1)
        {
            var part = new ComplexImage.SpritePart() { fillAmount = (float)value / m_MaxValue, sprite = sprites[index + 1].sprite };
            
            if (!m_SpriteParts.Contains(part))
            {
                m_SpriteParts.Add(part);
            }
        } 
    }

    public override void SetData(int maxValue, int needValue, int oldValue, bool needAnimation, bool isFull = false)
    {
        // isFull is passed to the base as false; this class handles it by swapping the sprites
        // below.
        base.SetData(maxValue, needValue, oldValue, needAnimation, false);

        m_ComplexImage.sprites = new List<ComplexImage.SpritePart>(m_SpriteParts);
        if (isFull)
        {
            m_ComplexImage.sprites = new List<ComplexImage.SpritePart>() { m_FullSpritePart };
        }

        if (m_Parts.Count > 1)
        {
            m_Parts[m_Parts.Count - 1].Image.enabled = false;
        }
    }
}
