/*
 * Holds an invite event. The constructor only creates an empty currency map, so levelId and the
 * other fields stay at defaults until set.
 */
using System.Collections.Generic;
using UnityEngine;
using Match3Engine;

public class TrackInviteData
{
    public int selectedFriendsCount;
    public string screenSource;
    public string triggeredBy;
    public System.Collections.Generic.Dictionary<int, int> currency;
    public int levelId;
    public int livesBalance;
    public bool isDepositor;

    public TrackInviteData() {
        currency = new System.Collections.Generic.Dictionary<int, int>();
    }
}
