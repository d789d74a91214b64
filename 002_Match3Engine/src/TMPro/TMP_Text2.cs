using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Enumeration of Masking Types
    /// </summary>
    public enum MaskingTypes { MaskOff = 0, MaskHard = 1, MaskSoft = 2 }

    /// <summary>
    /// Modes used to fit text within specified bounds.
    /// </summary>
    public enum TextOverflowModes { Overflow = 0, Ellipsis = 1, Masking = 2, Truncate = 3, ScrollRect = 4, Page = 5 }

    /// <summary>
    /// Structure used by TMP_Text to store proxy TMP_FontAsset for Normal and Italic styles.
    /// </summary>
    [Serializable]
    public struct TMP_FontWeights
    {
        /// <summary>
        /// A default TMP_FontWeights leaves both typefaces null, so readers must allow for a
        /// missing face.
        /// </summary>
        public TMP_FontAsset regularTypeface;
        public TMP_FontAsset italicTypeface;
    }

    /// <summary>
    /// Type of an individual text element in the text object.
    /// </summary>
    public enum TMP_TextElementType { Character = 0, Sprite = 1 }

    /// <summary>
    /// Structure which contains information about each page of text.
    /// </summary>
    public struct TMP_PageInfo
    {
        /// <summary>
        /// A default TMP_PageInfo has both character indices and all metrics at 0.
        /// </summary>
        public int firstCharacterIndex;     /// The index of the first visible character on this page.
        public int lastCharacterIndex;      /// The index of the last visible character on this page.
        public float ascender;              /// Maximum ascender (top) of the text characters on the page.
        public float baseLine;              /// Base lining of the text accross this page.
        public float descender;             /// Maximum descendent (bottom) of the text characters on the page.
    }

    public struct TMP_SpriteInfo
    {
        /// <summary>
        /// A default TMP_SpriteInfo has all three indices at 0, which is also a valid index.
        /// </summary>
        public int spriteIndex;             /// The index of the element from the sprite font asset used.
        public int characterIndex;          /// The index of the character where this sprite is being called from.
        public int vertexIndex;             /// The index of the vertex of the first vertex of this element.
    }

    public enum TagUnits { Pixels = 0, FontUnits = 1 , Percentage = 2 }

    public enum TagType { None = 0, NumericalValue = 1, StringValue = 2, ColorValue = 4 }

    public struct TagAttribute
    {
        public int startIndex;
        public int length;
        /// <summary>
        /// An int hash can collide, so equal hashCode values do not prove the text is equal.
        /// </summary>
        public int hashCode;
    }

    public struct XML_TagAttribute
    {
        public int nameHashCode;
        /// <summary>
        /// TagType members are 0, 1, 2 and 4, so each value other than None is a single bit.
        /// </summary>
        public TagType valueType;
        public int valueStartIndex;
        public int valueDecimalIndex;
        public int valueLength;
        public int valueHashCode;
    }
}
