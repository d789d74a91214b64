/// <summary>
/// Holds a journal friend's unlock state and sprite names, and builds its localized texts from the
/// Journal sheet using its Id.
/// </summary>
public class JournalFriend
{
    public string Id { get; set; }

    public bool Unlocked { get; set; }

    public string UnlockedSprite { get; set; }

    public string LockedSprite { get; set; }

    public string CurrentSpriteName {
        // Picks the sprite name by unlock state; for example, Unlocked false returns LockedSprite.
        get { return Unlocked ? UnlockedSprite : LockedSprite; }
    }

    public string LocalizedName
    {
        get
        {
            // The key is built from Id, so Id "Owl" looks up "JournalFriends.Owl.Name" in the
            // "Journal" sheet.
            return Language.Get(
                string.Format("JournalFriends.{0}.Name", Id),
                "Journal"
            );
        }
    }

    public string LocalizedShortInfo
    {
        get
        {
            return Language.Get(
                string.Format("JournalFriends.{0}.ShortInfo", Id),
                "Journal"
            );
        }
    }

    public string UnavailableName
    {
        get
        {
            // Uses one fixed key shared by every friend, whatever the Id.
            return Language.Get(
                "JournalFriends.Unavailable.Name",
                "Journal"
            );
        }
    }
    
    public string LocalizedDescription
    {
        get
        {
            return Language.Get(
                string.Format("JournalFriends.{0}.Desc", Id), "Journal"
            );
        }
    }

    public string LocalizedFunFactsDescription
    {
        get
        {
            return Language.Get(
                string.Format("JournalFriends.{0}.FunFacts", Id), "Journal"
            );
        }
    }
}
