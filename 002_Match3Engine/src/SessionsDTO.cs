/*
 * Serializable holder of event packs plus a break session id and event.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SessionsDTO
{
    public List<GameServerOfflineEventsPack> Packs;

    public string BreakSid;

    public GameServerOfflineEvent BreakEvent;
}
