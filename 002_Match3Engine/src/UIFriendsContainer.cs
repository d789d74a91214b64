/*
 * Rebuilds the pooled list of friend rows from friend info. The container is cleared first, then
 * each entry becomes a Friend keyed by its user Id.
 */
using System.Collections.Generic;

public class UIFriendsContainer : UIContainerWithPool<UIFriend, Friend, string>
{
    protected override string GetKey(Friend origin)
    {
        return origin.UserInfo.Id;
    }
    
    public void UpdateContainer(List<FacebookActions.FriendInfo> list)
    {
        Clear();
        foreach (var fi in list)
        {
            Friend friend = new Friend();
            friend.UserInfo = fi;
            friend.Key = fi.Id;
            Add(friend);
        }
    }
}
