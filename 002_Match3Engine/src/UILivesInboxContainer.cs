/*
 * Lists inbox requests as UI items, keyed by each request's hash code as a string. Updating clears
 * the items, then adds each request using the gift template when its sender name is "ingameGift"
 * and the plain request template otherwise. Every added item gets a reference back to this
 * container.
 */
using System.Collections.Generic;

public class UILivesInboxContainer : UIContainer<UIRequestItem, RequestInfo, string>
{
    public UIRequestItem requestItem;

    public UIGiftRequestItem giftItem;

    protected override string GetKey(RequestInfo origin)
    {
        return origin.GetHashCode().ToString();
    }

    public void UpdateContainer(List<RequestInfo> list)
    {
        Clear();
        foreach (RequestInfo item in list)
        {
            if (item.Sender.Name == "ingameGift")
            {
                elementTemplate = giftItem;
            }
            else
            {
                elementTemplate = requestItem;
            }
            Add(item);
        }
    }

    public void ClearContainer()
    {
        Clear();
    }

    protected override UIRequestItem Add(RequestInfo origin)
    {
        UIRequestItem uIRequestItem = base.Add(origin);
        uIRequestItem.InboxContainer = this;
        return uIRequestItem;
    }
}
