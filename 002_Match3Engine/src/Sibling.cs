/// <summary>
/// Where InstantiateClone puts the clone among its new siblings.
/// </summary>
public enum Sibling
{
    SetAsLastSibling,
    SetAsFirstSibling
}
