/*
 * Shows the end-of-tournament league result. OpenWindow compares the processed tournament's
 * previous League with NowLeague. A rise shows the win texts, both league icons and the up
 * animation and particles. A drop shows the fail texts, swaps the icons' sibling order and plays
 * the down animation. No change shows only the old icon with the same-league description. Init
 * captures the original sibling indices once, and CloseWindow restores them.
 */
using System.Collections;
using System.Collections.Generic;
using Products;
using Tournaments;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using DG.Tweening;


public class UITournamentFinishPopup : UIEventWindow {
    [Header("TournamentFinishPopup")]
    public Image leagueOld;
    public Image leagueNew;
    [SerializeField]
    private SpriteDataBase leagueSprites;
    [SerializeField]
    private LocalizeArraySO localizeLeagues;
    [SerializeField]
    private LocalizeArraySO localizeTitles;
    [SerializeField]
    private LocalizeArraySO localizeDescriptions;
    public TMP_Text popupTitle;
    public TMP_Text leagueName;
    public TMP_Text description;

    [Space]
    public Animation animation;
    public string leagueUpAnimName;
    public string leagueDownAnimName;
    public float delay;

    [Space]
    public ParticleSystem leagueUpPS;
    public ParticleSystem leagueDownPS;
    public ParticleSystem leagueStayPS;

    protected TournamentEventItem tItem;

    /// <summary>
    /// Guards the capture so the indices are read only once, before any swap changes them.
    /// </summary>
    private bool _siblingInited;
    private int _leagueOldSibling;
    private int _leagueNewSibling;

    public override void Init(SpecialEventItem item) {
        tItem = item as TournamentEventItem;

        InitSibling();
    }

    public override void OpenWindow() {
        base.OpenWindow();

        leagueUpPS.Stop();
        leagueDownPS.Stop();
        leagueStayPS.Stop();

        leagueOld.enabled = true;
        leagueNew.enabled = false;

        var firstTournament = tItem.GetFirstTournamentProcessed();

        // Without a processed tournament the window stays open with all particles stopped and only
        // the old icon enabled.
        if (firstTournament == null) {
            return;
        }

        // League names are looked up by list position, so NowLeague must be a valid index into
        // localizeLeagues.
        leagueName.text = localizeLeagues.GetText(firstTournament.NowLeague);

        if (firstTournament.NowLeague > firstTournament.League) {
            leagueOld.transform.SetSiblingIndex(_leagueOldSibling);
            leagueNew.transform.SetSiblingIndex(_leagueNewSibling);

            leagueOld.sprite = leagueSprites.GetAsset(firstTournament.League);
            leagueNew.sprite = leagueSprites.GetAsset(firstTournament.NowLeague);

            popupTitle.text = localizeTitles.GetText("win");
            description.text = localizeDescriptions.GetText("win");

            StartCoroutine(ChangeLeagueAnim(leagueUpAnimName));
            leagueUpPS.Play();
        } else if (firstTournament.League > firstTournament.NowLeague) {
            // Swapping the stored indices reverses which icon is drawn above the other for the
            // demotion.
            leagueOld.transform.SetSiblingIndex(_leagueNewSibling);
            leagueNew.transform.SetSiblingIndex(_leagueOldSibling);

            leagueOld.sprite = leagueSprites.GetAsset(firstTournament.League);
            leagueNew.sprite = leagueSprites.GetAsset(firstTournament.NowLeague);

            popupTitle.text = localizeTitles.GetText("fail");
            description.text = localizeDescriptions.GetText("fail");

            StartCoroutine(ChangeLeagueAnim(leagueDownAnimName));
            leagueDownPS.Play();
        } else {
            leagueOld.sprite = leagueSprites.GetAsset(firstTournament.League);

            popupTitle.text = localizeTitles.GetText("win");
            description.text = localizeDescriptions.GetText("same");

            leagueStayPS.Play();
        }
    }

    /// <summary>
    /// Waits until the window is fully open and then for delay seconds before playing the named
    /// clip.
    /// </summary>
    IEnumerator ChangeLeagueAnim(string animName) {
        yield return new WaitUntil(() => {
            return IsWindowCompletelyOpen();
        });

        yield return new WaitForSeconds(delay);

        animation.Play(animName);
    }

    void InitSibling() {
        if (!_siblingInited) {
            _siblingInited = true;

            _leagueOldSibling = leagueOld.transform.GetSiblingIndex();
            _leagueNewSibling = leagueNew.transform.GetSiblingIndex();
        }
    }

    public override void CloseWindow() {
        base.CloseWindow();

        // Restores the original order and undoes the swap made for a demotion.
        leagueOld.transform.SetSiblingIndex(_leagueOldSibling);
        leagueNew.transform.SetSiblingIndex(_leagueNewSibling);
    }
}
