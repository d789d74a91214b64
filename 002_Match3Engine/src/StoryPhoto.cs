/// <summary>
/// Story photo entry whose sprite name is always its Id.
/// </summary>
public class StoryPhoto
{
    public string Id { get; set; }

    public bool Unlocked { get; set; }

    public string TextKey { get; set; }

    public string SpriteName { get { return Id; } }
}
