/*
 * On Awake, reads the traceback app key from the analytics settings and the user id from the game
 * server, keeps both in the public fields and initializes the traceback library with them.
 */
using UnityEngine;
using Soomla.Traceback;

public class SoomlaTraceBackController : MonoBehaviour
{

    public string appKey = "";
    public string userID = "";

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        AnalyticsSettings.SoomlaTraceBackSettings soomlaTraceBackSettings = ResourceManager.GetAnalyticsSettings().GetSoomlaTraceBackSettings();

        appKey = soomlaTraceBackSettings.appKey;
        userID = GameServer.Instance.GetActualId;

        SoomlaTraceback.Initialize(soomlaTraceBackSettings.appKey, GameServer.Instance.GetActualId);
    }
}
