/*
 * Wraps offline events for upload, stamped with the current ms time, format version 3 and the
 * build number from general settings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

[DataContract]
public class OfflineEventsPackDTO
{
    [DataMember(Name = "actions")]
    public List<GameServerOfflineEvent> actions;

    [DataMember(Name = "time")]
    public long time;

    [DataMember(Name = "version")]
    public int version;

    [DataMember(Name = "build_version")]
    public int build_version;

    public OfflineEventsPackDTO(List<GameServerOfflineEvent> list)
    {
        this.actions = list;
        this.time = DateTimeUtils.GetCurrentTimeInMs();
        this.version = 3;
        this.build_version = ResourceManager.GetGeneralSettings().GetBuildNumber();
    }
}
