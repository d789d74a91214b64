/*
 * Hides or reveals a location behind clouds depending on story progress. When GameController
 * reports that location assets have loaded, Init compares this location's index with the current
 * chapter's. It switches the cloud root and the location's own sprites in opposite directions,
 * then registers itself with the locations list. The renderer arrays it toggles are filled by
 * CashAll, which the context menu also runs, so they have to be cached before use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Quests;

public class LocationClouds : MonoBehaviour
{
    public int LocationIndex;
    public GameObject CloudsRoot;
    public LocCashedItem[] CashedItems;
    public List<SpriteRenderer> CashedClouds;

    private void Start()
    {
    }

    private void OnEnable()
    {
        MonoSingleton<GameController>.Instance.OnLocationAssetsLoad += Init;
    }

    private void OnDisable()
    {
        // Unsubscribes only when a GameController instance exists, so disabling during teardown
        // doesn't need one.
        if (MonoSingleton<GameController>.HasInstance)
        {
            MonoSingleton<GameController>.Instance.OnLocationAssetsLoad -= Init;
        }
    }

    private void Init()
    {
        int actualLocationIndex = MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().LocationIndex;
        
        // Example: LocationIndex 3 with the current chapter at location 2 turns the clouds on; at
        // location 3 or later they turn off.
        SetLocationCloudsActive(LocationIndex > actualLocationIndex);
        MonoSingleton<GameController>.Instance.Locations.AddLocationClouds(this);
    }

    [ContextMenu("Cashe Location Sprites")]
    public void CashLocationsSprites()
    {
        CashAll();
    }

    public void CashAll()
    {
        // Includes inactive children, and also the cloud renderers under CloudsRoot when it is a
        // child; SetLocationCloudsActive leaves those enabled.
        SpriteRenderer[] spriteRenders = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        CashedItems = new LocCashedItem[spriteRenders.Length];
        for (int i = 0; i < spriteRenders.Length; i++)
        {
            SpriteRenderer spriteRenderer = spriteRenders[i];
            CashedItems[i] = new LocCashedItem(spriteRenderer);
        }

        CashedClouds = new List<SpriteRenderer>();
        SpriteRenderer[] cloudRenderers = CloudsRoot.GetComponentsInChildren<SpriteRenderer>(true);

        foreach (SpriteRenderer cloud in cloudRenderers)
        {
            CashedClouds.Add(cloud);
        }
    }

    public void SetLocationCloudsActive(bool active)
    {
        for (var index = 0; index < CashedItems.Length; index++)
        {
            // Null renderers are skipped. Renderers under CloudsRoot are left alone because the
            // root's active state controls them.
            if (CashedItems[index].Renderer != null && !CashedItems[index].Renderer.transform.IsChildOf(CloudsRoot.transform))
            {
                CashedItems[index].Renderer.enabled = !active;
            }
        }

        CloudsRoot.SetActive(active);
    }

    [Serializable]
    public class LocCashedItem
    {
        public string ObjectName;
        public SpriteRenderer Renderer;
        public Color32 Color;
        public bool IsActive;

        /// <summary>
        /// Snapshot of name, color and enabled state at caching time; later toggling doesn't update
        /// these fields.
        /// </summary>
        public LocCashedItem(SpriteRenderer renderer)
        {
            ObjectName = renderer.gameObject.name;
            Renderer = renderer;
            Color = renderer.color;
            IsActive = renderer.enabled;
        }

        [ContextMenu("Select on Scene")]
        public void SelectOnScene()
        {
        }
    }
}
