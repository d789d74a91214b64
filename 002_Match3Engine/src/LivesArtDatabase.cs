using UnityEngine;

/// <summary>
/// Bundle Data contained lives arts
/// </summary>
/// 
[CreateAssetMenu(menuName = "Lives/Lives art Database")]
public class LivesArtDatabase : ScriptableObject
{

    /// <summary>
    /// lives art hearts we use to display heart balance when character lost lives
    /// </summary>
    [System.Serializable]
    public class LivesArtObject
    {
        public string id; // id of ResourceManager.LivesData.id
        public AssetBundleSprite loseLifeSprite; // path to sprites showed when character lost one life
    }

    /// <summary>
    /// lives art hearts we use to display heart balance when character lost lives
    /// </summary>
    public LivesArtObject[] livesSprites;

    /// <summary>
    /// Search and return lose life sprite by Lives ID
    /// </summary>
    /// <param name="spriteID"></param>
    /// <returns></returns>
    public Sprite GetLoseLifeSprite(string spriteID)
    {
        // Linear scan in array order, so with duplicate ids the first entry wins; livesSprites
        // must not be null or this throws.
        for (int i = 0; i < livesSprites.Length; i++)
        {
            if (string.Equals(spriteID, livesSprites[i].id))
            {
                return livesSprites[i].loseLifeSprite.GetSource();
            }
        }
        // No entry matches spriteID, so callers must handle a null sprite.
        return null;
    }
}
