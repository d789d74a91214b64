public static partial class ResourceManager
{
    /// <summary>
    /// Loads the Mails object from the mails path through Load.
    /// </summary>
    public static Mails.Mails GetAllMails()
    {
        return Load<Mails.Mails>(GameConstants.PATH_TO_MAILS);
    }
}
