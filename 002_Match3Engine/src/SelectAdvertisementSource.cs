/*
 * Ad source fronting two providers: both are initialised, and GuruTraffAds is preferred whenever
 * it reports ready for the placement, with IronSourceAds as the fallback.
 */
using System;
using UnityEngine;

public class SelectAdvertisementSource : IAdvertisement
{
    private String lastPlacement;
    GuruTraffAds guruTraffAds = new GuruTraffAds();
    IronSourceAds ironSourceAds = new IronSourceAds();

    public bool IsReady(string placement = "rewardedVideo")
    {
        if(guruTraffAds.IsReady(placement))
        {
            return true;
        }
        if(ironSourceAds.IsReady(placement))
        {
            return true;
        }
        return false;
    }

    public void Init()
    {
        guruTraffAds.Init();
        ironSourceAds.Init();
    }

    public void Show()
    {
        // Readiness is checked with GuruTraffAds' default placement.
        if(guruTraffAds.IsReady())
        {
            guruTraffAds.Show();
            return;
        }
        // The fallback is shown without checking that IronSourceAds is ready.
        ironSourceAds.Show();
    }

    public void Show(string placement)
    {
        if(guruTraffAds.IsReady(placement))
        {
            guruTraffAds.Show(placement);
        }
        else
        {
            ironSourceAds.Show(placement);
        }
        // Holds the most recent placement shown; stays null until Show(string) has run.
        lastPlacement = placement;
    }

    public void CacheVideo(string placement = "rewardedVideo")
    {
        // Only GuruTraffAds is asked to cache the video.
        guruTraffAds.CacheVideo(placement);
    }
}
