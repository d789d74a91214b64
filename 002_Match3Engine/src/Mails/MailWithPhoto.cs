/*
 * Mail node holding a photo's bundle and path; GetPrefab returns the serialized UIMailWithPhoto,
 * whose SetOrigin loads that photo.
 */
using UnityEngine;

namespace Mails
{
    [Assets.Scripts.Cutscene.NodeGroup(MailNodeAttribute.GroupAttribute.MAIL_WITH_PHOTO)]
    public class MailWithPhoto:MailInfo
    {
        public string photoPath;
        public string photoBundle;
        [SerializeField]
        private UIMailWithPhoto prefab;

        public override UIMailObject GetPrefab()
        {
            return prefab;
        }
    } 
}
