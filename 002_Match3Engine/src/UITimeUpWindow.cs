/*
 * Window shown when a timed level runs out. SetData lists each goal's progress and shows a rescue
 * offer from the game settings, picked by how many times the level has failed. The offer can add
 * time, add boosters and carry a coin price. The play button buys the offer if coins suffice and
 * otherwise opens the bank popup. The close button gives up the level and then opens a retry
 * window or quits, depending on remaining lives.
 */
using System.Collections.Generic;
using System.Linq;
using Match3Engine;
using TMPro;
using UnityEngine;

public class UITimeUpWindow : UIBaseWindow
{
    public Transform TaskItemsContainer;
    public Transform BoostersContainer;
    public TMP_Text CoinsCount;
    public TMP_Text MovesInBonusCount;
    public GameObject Plus;
    public GameObject TaskItemTemplate;
    public GameObject BoosterPrefab;
    public GameObject TimeupPrefab;
    public int evenItemRotation;
    public Sprite BombIcon;
    public Sprite DynamiteIcon;
    public Sprite WarheadsIcon;
    public Sprite LightningIcon;
    public Sprite HammerIcon;

    /// <summary>
    /// Offer filled by SetData and bought by ButtonPlayAction; SetData leaves it unassigned when
    /// the settings have no failDeals.
    /// </summary>
    private GameSettings.DealForFail _actualDeal;


    /// <summary>
    /// Booster counts of the current offer, rebuilt on each SetData call that finds offers.
    /// </summary>
    private Dictionary<BoosterType, int> _boostersData;

    public override void OpenWindow()
    {
        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        // Only goal entries are cleared here; booster entries stay until the next SetData.
        foreach (Transform t in TaskItemsContainer)
        {
            Destroy(t.gameObject);
        }

        CoinsCount.text = "0";

        base.CloseWindow();
    }

    public UITimeUpWindow SetData(List<CollectingTask> progress, int failNumber)
    {
        // clear
        foreach (Transform t in TaskItemsContainer)
        {
            Destroy(t.gameObject);
        }

        foreach (var task in progress)
        {
            // Tasks with a negative target id get no entry.
            if (task.TargetId >= 0)
            {
                var item = Instantiate(TaskItemTemplate, TaskItemsContainer, false);
                item.GetComponent<UICollectTaskInfo>().SetIcon(task.TargetId);
                item.GetComponent<UICollectTaskInfo>().SetData(task.Collected, task.Need);
            }
        }
        
        var gameSettings = ResourceManager.GetGameSettings();

        if (gameSettings.failDeals != null)
        {
            // The fail count is clamped into the offer list: with three offers, 5 picks the last
            // one and -1 picks the first.
            failNumber = Mathf.Clamp(failNumber, 0, gameSettings.failDeals.Length - 1);
            _actualDeal = gameSettings.failDeals[failNumber];

            _boostersData = new Dictionary<BoosterType, int>();
            _boostersData.Add(BoosterType.Bomb, _actualDeal.BombsCount);
            _boostersData.Add(BoosterType.Dynamite, _actualDeal.DynamiteCount);
            _boostersData.Add(BoosterType.Hammer, _actualDeal.HammerCount);
            _boostersData.Add(BoosterType.Warhead, _actualDeal.WarheadsCount);
            _boostersData.Add(BoosterType.Lightning, _actualDeal.LightningCount);

            // fill items now
            foreach (Transform t in BoostersContainer)
            {
                Destroy(t.gameObject);
            }

            // Hidden until at least one booster with a positive count is listed.
            Plus.SetActive(false);

            if (_actualDeal.time > 0)
            {
                // Written only when the offer adds time; otherwise the text keeps its previous
                // value.
                MovesInBonusCount.text = "+" + string.Format(Language.Get("TimeUpWindow.Time", "Match3"), _actualDeal.time);
            }

            foreach (var pair in _boostersData.Where(b => b.Value > 0))
            {
                var item = Instantiate(BoosterPrefab, BoostersContainer, false);
                var script = item.GetComponent<UIBoosterInFail>();
                // A single booster shows no number: a count of 1 shows nothing and 3 shows "3".
                script.Label.text = pair.Value <= 1 ? string.Empty : pair.Value.ToString();
                if (!Plus.activeSelf)
                    Plus.SetActive(true);

                switch (pair.Key)
                {
                    case BoosterType.Bomb:
                        script.Image.sprite = BombIcon;
                        break;
                    case BoosterType.Lightning:
                        script.Image.sprite = LightningIcon;
                        break;
                    case BoosterType.Warhead:
                        script.Image.sprite = WarheadsIcon;
                        break;
                    case BoosterType.Dynamite:
                        script.Image.sprite = DynamiteIcon;
                        break;
                    case BoosterType.Hammer:
                        script.Image.sprite = HammerIcon;
                        break;
                }
            }

            if (_actualDeal.price > 0)
            {
                // A zero price leaves the earlier text, which is "0" after CloseWindow.
                CoinsCount.text = _actualDeal.price.ToString();
            }
        }

        return this;
    }

    public void ButtonPlayAction()
    {
        if (GameController.HasInstance)
        {
            // The goods are applied before the window closes, and the refill is reported
            // afterwards with the same offer.
            if (GameController.Instance.TrySpendCoins(_actualDeal.price))
            {
                var extraBundle = new ExtraBundle()
                {
                    TimeAdd = _actualDeal.time,
                    BombsCount = _actualDeal.BombsCount,
                    LightningCount = _actualDeal.LightningCount,
                    DynamiteCount = _actualDeal.DynamiteCount,
                    WarheadsCount = _actualDeal.WarheadsCount,
                    HammerCount = _actualDeal.HammerCount
                };

                MonoSingleton<SessionAssistant>.Instance.logic.ApplyGoods(extraBundle);
                CloseWindow();
                MonoSingleton<SessionAssistant>.Instance.logic.AnalyticsCollector.OnTurnsRefill(_actualDeal);
            }
            else
            {
                var bankWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
                // Popup id comes from the match-3 type, "main" for the default type; a type named
                // X gives "match3_x". The level key also falls back to "main".
                var popupName = LevelLoadController.Match3Type.ToString() != Match3Type.Default.ToString() ? LevelLoadController.Match3Type.ToString() : "main";
                bankWindow.OpenPopup($"match3_{popupName.ToLower()}", "timed_up", !string.IsNullOrEmpty(LevelLoadController.LevelKey) ? LevelLoadController.LevelKey : "main", x =>
                {
                });
            }
        }
    }

    public void ButtonCloseAction()
    {
        // The failure is tracked and the session ended before a heart is taken, so the lives check
        // below already counts this loss.
        MonoSingleton<SessionAssistant>.Instance.logic.TrackLevelFailed(false);
        MonoSingleton<SessionAssistant>.Instance.EndSession();
        GameController.Instance.TrySubstractHeart();
        CloseWindow();

        // With at least one life left, the goal window for the same level reopens as a retry;
        // otherwise the level is left.
        if (GameController.Instance.GetLivesAmount() >= 1)
        {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
            window.SetLevel(MonoSingleton<GameController>.Instance.GetMatch3Level());
            window.SetTryLevelAgain(true);
            window.OpenWindow();
        }
        else
        {
            MonoSingleton<GameController>.Instance.QuitMatch3Level();
        }
    }
}
