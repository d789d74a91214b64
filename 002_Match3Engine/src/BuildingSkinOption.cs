using SimpleJSON;
using UnityEngine;

/// <summary>
/// Опции скинов. Статика заполняется в Shop при скачивании.
/// </summary>
public class BuildingSkinOption
{
    /// <summary>
    /// Id of the building this skin option belongs to.
    /// </summary>
    public string BuildingId;
    public string Name;
    public int BackofficeId;
    public int Price;
    public bool Purchased;
    public string UISprite;
    public string GameworldSprite;
    public Shop.Status status;
}
