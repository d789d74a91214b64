/*
 * Holds the bank's tab images and the active tab list; Update is overridden with an empty body, so
 * nothing runs each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScrollRectBank : UIScrollRect
{
    public UIBankPopup bank;

    public Image[] tabs;

    public List<Image> activeTabs;

    private Color color = Color.white;

    public override void Init()
    {
        base.Init();
    }

    public override void Update()
    {
    }
}
