/*
 * Moves a Spine SkeletonDataAsset and its display settings onto and off the SkeletonGraphic on the
 * same object. Clear copies the graphic's current settings into _skeletonSettingsData and then
 * removes the data asset. LoadObject later assigns the asset again and writes that copy back, so
 * both methods must cover the same settings for a clean round trip. Any value a Clear never
 * captured is applied exactly as stored.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SkeletonGraphic))]
public class SkeletonGraphicAssetReference : BaseAssetReference
{
    #region Рудимент, там где была спилена часть с SkeletonGraphic

    /// <summary>
    /// Serialized copy shared by Clear and LoadObject; until a Clear captures values, LoadObject
    /// applies whatever was serialized, for example a timeScale of 0 or a fully transparent color
    /// if these were never set.
    /// </summary>
    [SerializeField]
    private SkeletonGraphicData _skeletonSettingsData = new SkeletonGraphicData();

    /// <summary>
    /// Mirrors, field for field, the SkeletonGraphic properties that LoadObject and Clear copy.
    /// </summary>
    [Serializable]
    public class SkeletonGraphicData
    {
        public Color color;

        public string initialSkinName;
        public bool initialFlipX;
        public bool initialFlipY;

        public string startingAnimation;
        public bool startingLoop;

        public float timeScale;
        public bool unscaledTime;

        public bool freeze;

        public bool raycastTarget;

        public AdvancedSettings advancedSettings = new AdvancedSettings();

        /// <summary>
        /// Holds the MeshGenerator settings that both methods copy; the Range limit on zSpacing
        /// only restricts inspector edits, and Clear stores whatever value the graphic has.
        /// </summary>
        [Serializable]
        public class AdvancedSettings
        {
            public bool useClipping;

            [Space]
            [Range(-0.1f, 0f)]
            public float zSpacing;

            [Header("Vertex Data")]
            [Space]
            public bool pmaVertexColors;
            public bool tintBlack;
            public bool calculateTangents;
            public bool addNormals;
            public bool immutableTriangles;
        }
    }
	#endregion

    public override bool NeedLoad()
    {
        return true;
    }

    public override void LoadObject()
    {
        var graphic = GetComponent<SkeletonGraphic>();
        if (graphic == null)
        {
            Debug.LogError("skeleton component is null");
            return;
        }

        // If the asset can't be resolved, this logs and returns before any setting is applied, so
        // the graphic keeps its previous state.
        var skeletonDataAsset = GetAssetObject<SkeletonDataAsset>();
        
        if (skeletonDataAsset == null)
        {
            Debug.LogError("skeleton is null", gameObject);
            return;
        }
        // The data asset is assigned first; each later line copies one stored field onto the
        // graphic or its MeshGenerator settings.
        graphic.skeletonDataAsset = skeletonDataAsset;
        graphic.startingAnimation = _skeletonSettingsData.startingAnimation;
        graphic.color = _skeletonSettingsData.color;
        
        graphic.MeshGenerator.settings.useClipping = _skeletonSettingsData.advancedSettings.useClipping;
        graphic.MeshGenerator.settings.zSpacing = _skeletonSettingsData.advancedSettings.zSpacing;
        graphic.MeshGenerator.settings.pmaVertexColors = _skeletonSettingsData.advancedSettings.pmaVertexColors;
        graphic.MeshGenerator.settings.tintBlack = _skeletonSettingsData.advancedSettings.tintBlack;
        graphic.MeshGenerator.settings.calculateTangents = _skeletonSettingsData.advancedSettings.calculateTangents;
        graphic.MeshGenerator.settings.addNormals = _skeletonSettingsData.advancedSettings.addNormals;
        graphic.MeshGenerator.settings.immutableTriangles = _skeletonSettingsData.advancedSettings.immutableTriangles;
        
        graphic.initialSkinName = _skeletonSettingsData.initialSkinName;
        graphic.initialFlipX = _skeletonSettingsData.initialFlipX;
        graphic.initialFlipY = _skeletonSettingsData.initialFlipY;

        graphic.startingLoop = _skeletonSettingsData.startingLoop;

        graphic.timeScale = _skeletonSettingsData.timeScale;
        graphic.unscaledTime = _skeletonSettingsData.unscaledTime;

        graphic.freeze = _skeletonSettingsData.freeze;

        graphic.raycastTarget = _skeletonSettingsData.raycastTarget;
    }

    public override void Clear()
    {
        var graphic = GetComponent<SkeletonGraphic>();
        // Runs only while a data asset is assigned, so a second Clear finds none and keeps the
        // first copy instead of overwriting it.
        if (graphic && graphic.skeletonDataAsset)
        {
            AddSource(graphic.skeletonDataAsset);
            _skeletonSettingsData.startingAnimation = graphic.startingAnimation;
            _skeletonSettingsData.color = graphic.color;
            _skeletonSettingsData.advancedSettings.useClipping = graphic.MeshGenerator.settings.useClipping;
            _skeletonSettingsData.advancedSettings.zSpacing = graphic.MeshGenerator.settings.zSpacing;
            _skeletonSettingsData.advancedSettings.pmaVertexColors = graphic.MeshGenerator.settings.pmaVertexColors;
            _skeletonSettingsData.advancedSettings.tintBlack = graphic.MeshGenerator.settings.tintBlack;
            _skeletonSettingsData.advancedSettings.calculateTangents = graphic.MeshGenerator.settings.calculateTangents;
            _skeletonSettingsData.advancedSettings.addNormals = graphic.MeshGenerator.settings.addNormals;
            _skeletonSettingsData.advancedSettings.immutableTriangles = graphic.MeshGenerator.settings.immutableTriangles;
            _skeletonSettingsData.initialSkinName = graphic.initialSkinName;
            _skeletonSettingsData.initialFlipX = graphic.initialFlipX;
            _skeletonSettingsData.initialFlipY = graphic.initialFlipY;
            _skeletonSettingsData.startingLoop = graphic.startingLoop;
            _skeletonSettingsData.timeScale = graphic.timeScale;
            _skeletonSettingsData.unscaledTime = graphic.unscaledTime;
            _skeletonSettingsData.freeze = graphic.freeze;
            _skeletonSettingsData.raycastTarget = graphic.raycastTarget;
            // Cleared last, after every setting has been read from the graphic.
            graphic.skeletonDataAsset = null;
        }
    }

    public override AssetType GetAssetType()
    {
        return AssetType.Sprite;
    }
}
