/*
 * Opens a popup like its base node, then swaps sprites and localization keys on it, matched by id
 * against the reskin components on the popup's GameObject. An empty list, or a popup without the
 * matching component, leaves that part untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("UI")]
    public class OpenPopupWithReskinNode : OpenPopupNode
    {
        public List<SpriteWithId> sprites = new List<SpriteWithId>();
        public List<TextKeyWithId> textsKeys = new List<TextKeyWithId>();

        public override void Start()
        {
            base.Start();

            // Reskinning must follow base.Start, because the popup field is assigned by ShowPopup
            // inside it.
            SetReskinArt();
            SetReskinText();
        }

        void SetReskinArt()
        {
            if (popup && sprites != null && sprites.Count > 0)
            {
                UIReskinElement reskinArt = popup.gameObject.GetComponent<UIReskinElement>();
                if (reskinArt == null)
                {
                    return;
                }
                reskinArt.ReskinElements(sprites);
            }
        }

        void SetReskinText()
        {
            if (popup && textsKeys != null && textsKeys.Count > 0)
            {
                UIReskinTextElement reskinText = popup.gameObject.GetComponent<UIReskinTextElement>();
                if (reskinText == null)
                {
                    return;
                }
                reskinText.ReskinElements(textsKeys);
            }
        }
    }
}
