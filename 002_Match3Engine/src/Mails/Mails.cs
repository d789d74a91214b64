/*
 * Asset holding mail definitions that can be looked up by key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mails
{
    [CreateAssetMenu(menuName = "Mails/Mails")]
    public class Mails : ScriptableObject
    {
        public List<MailInfo> mails = new List<MailInfo>();
        private Dictionary<string, MailInfo> mailDictionary;

        public MailInfo GetMail(string key)
        {
            if (mailDictionary == null)
            {
                mailDictionary = new Dictionary<string, MailInfo>();
                foreach (var mail in mails)
                {
                    // The key index is built once, on the first lookup, so later edits to mails
                    // are not seen; a duplicate key makes Dictionary.Add throw.
                    mailDictionary.Add(mail.key, mail);
                }
            }

            // An unknown key returns null.
            if (mailDictionary.ContainsKey(key))
                return mailDictionary[key];

            return null;
        }
    }
}
