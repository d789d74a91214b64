/*
 * Offers a booster to players who keep failing a level. Init reads the level's booster settings,
 * works out the loss threshold and gives the buy window a price chosen by the current losing
 * streak. When no offer applies, it closes the window instead. BuyBooster then buys and selects
 * the booster and restarts the level through the try-again window, or opens the bank popup if the
 * purchase fails.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Match3Engine;

public class UINoobHelpWindow : MonoBehaviour
{
    public int loosingCount;
    public BoosterType boosterType;
    private UIBuyBoosterWindow boosterWindow;


    public UITryLevelAgainWindow tryAgainWindow;
    public LevelBoostersSettingsPack.LevelBoosterSettings levelBoosterSettings;
    public BoostersSettings boosterSettings;

    public UnityAction<bool> boosterBoughtCallback;


    public void Init()
    {
        levelBoosterSettings = MonoSingleton<GameController>.Instance.LevelBoosterSettings.GetElement(LevelLoadController.LevelKey, LevelLoadController.CurrentLevel);
        boosterSettings = MonoSingleton<GameController>.Instance.BoostersSettings;
        if (levelBoosterSettings == null)
        {
            // boosterWindow is fetched here, since the main fetch comes further down.
            if (boosterWindow == null)
            {
                boosterWindow = GetComponent<UIBuyBoosterWindow>();
            }
            boosterWindow.CloseWindow();
            return;
        }

        loosingCount = 4;
        tryAgainWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UITryLevelAgainWindow>("TryLevelAgain");
        // Without the try-again window, Init stops before the buy window is set up.
        if (tryAgainWindow == null)
            return;

        // loosingCount stays at 4 unless the first failsCount entry is present and non-zero.
        if (levelBoosterSettings.failsCount == null || levelBoosterSettings.failsCount.Length == 0)
        {
            loosingCount = 4;
        }
        else
        {
            loosingCount = levelBoosterSettings.failsCount[0];
            if (loosingCount == 0)
            {
                loosingCount = 4;
            }
        }

        if (boosterWindow == null)
        {
            boosterWindow = GetComponent<UIBuyBoosterWindow>();
        }

        if (levelBoosterSettings == null)
        {
            boosterWindow.CloseWindow();
            return;
        }
        boosterType = levelBoosterSettings.GetBoosterType();

        if (!MonoSingleton<GameController>.Instance.IsBoosterLocked(boosterType))
        {

            // Tiers are scanned from the last one down, so the highest fail threshold the losing
            // streak has reached sets the price. Example: with failsCount {2, 4, 6} and a streak
            // of 5, index 2 fails and index 1 matches, giving Price(1). A streak below 2 matches
            // nothing, and SetData is not called.
            for (int i = levelBoosterSettings.Length - 1; i >= 0; i--)
            {
                if (MonoSingleton<GameController>.Instance.GetProgress().LosingStreak >= levelBoosterSettings.failsCount[i])
                {
                    boosterWindow.SetData(boosterType, boosterSettings.boosterItems.Find(x => x.type == boosterType).Price(i));
                    break;
                }
            }
            
        }
        else
        {

            boosterWindow.CloseWindow();
        }

    }



    public void BuyBooster()
    {
        if (!MonoSingleton<GameController>.HasInstance) return;

        if (MonoSingleton<GameController>.Instance.IsBoosterLocked(boosterType))
            return;
        bool b = MonoSingleton<GameController>.Instance.TryBuy3Boosters(boosterType, false, levelBoosterSettings.boosterCount);
        // The callback receives the purchase result before any of the follow-up steps below.
        EventHelper.SafeCall(boosterBoughtCallback, b);
        if (b)
        {
            MonoSingleton<SessionAssistant>.Instance.logic.AnalyticsCollector.OnBuyBooster(MonoSingleton<GameController>.Instance.BoostersSettings.GetBoosterPrice(boosterType), boosterType, 3);
            MonoSingleton<GameController>.Instance.SelectBooster(boosterType);
            boosterWindow.CloseWindow();
            // After a successful purchase the noob-help count goes up by one and the level
            // restarts through the try-again window's retry path.
            MonoSingleton<SessionAssistant>.Instance.logic.OnNoobHelp(MonoSingleton<SessionAssistant>.Instance.logic.NoobHelpCount + 1);
            tryAgainWindow.ButtonRetryAction();
            return;
        }
        else
        {
            tryAgainWindow.ShowBankPopup(boosterType);
            return;
        }
    }
}
