/*
 * Holds old and new level and currency values for an unsync event. Both currency maps start empty.
 */
using System.Collections.Generic;

public class TrackUnsyncData {
    public int levelIdOld;
    public int levelIdNew;
    public Dictionary<int, int> currencyOld;
    public Dictionary<int, int> currencyNew;
    public bool isDepositor;

    public TrackUnsyncData() {
        currencyOld = new Dictionary<int, int>();
        currencyNew = new Dictionary<int, int>();
    }
}
