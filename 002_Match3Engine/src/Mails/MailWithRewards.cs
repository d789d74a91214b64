/*
 * Mail node holding a gifts pack; GetPrefab returns its serialized UIMailWithRewards view.
 */
using Products;

namespace Mails
{
    [Assets.Scripts.Cutscene.NodeGroup(MailNodeAttribute.GroupAttribute.MAIL_WITH_REWARDS)]
    public class MailWithRewards:MailInfo
    {
        public BaseProductsPack giftsPack;
        [UnityEngine.SerializeField]
        private UIMailWithRewards prefab;

        public override UIMailObject GetPrefab()
        {
            return prefab;
        }
    }
}
