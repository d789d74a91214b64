/*
 * Attribute carrying a mail group name, plus constant group names that the mail node classes pass
 * to NodeGroup.
 */
using System;

namespace Mails
{
    public class MailNodeAttribute : Attribute
    {
        public string groupName;
        
        public MailNodeAttribute(string name)
        {
            groupName = name;
        }

        public class GroupAttribute
        {
            public const string MAIL_WITH_PHOTO = "Photo mail";
            public const string MAIL_WITH_REWARDS = "Reward mail";
            public const string MAIL_WITH_TEXT = "Text mail";
        }
    }
}
