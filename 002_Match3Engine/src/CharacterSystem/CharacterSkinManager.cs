using System.Collections.Generic;
using UnityEngine;

namespace CharacterSystem
{
    /// <summary>
    /// A character's outfits: one renderer per skin, of which only the chosen one is shown.
    /// </summary>
    public class CharacterSkinManager : MonoBehaviour
    {
        [System.Serializable]
        public class CharacterSkin
        {
            public string name;
            public Renderer skin;
        }

        public List<CharacterSkin> skins = new List<CharacterSkin>();
        public string defaultSkin;

        /// <summary>
        /// False, with nothing changed, when no skin is named defaultSkin.
        /// </summary>
        public bool TrySetDefaultSkin(out CharacterSkin skin)
        {
            skin = skins.Find(x => x.name == defaultSkin);
            if (skin == null)
            {
                return false;
            }

            ShowSkin(skin);
            return true;
        }

        /// <summary>
        /// An unknown name keeps the current look and returns null.
        /// </summary>
        public CharacterSkin SetSkin(string skinName)
        {
            var skin = skins.Find(x => x.name == skinName);
            if (skin != null)
            {
                ShowSkin(skin);
            }
            return skin;
        }

        private void ShowSkin(CharacterSkin shown)
        {
            foreach (var skin in skins)
            {
                if (skin.skin != null)
                {
                    skin.skin.gameObject.SetActive(skin == shown);
                }
            }
        }
    }
}
