/*
 * Singleton list of mail names. AddMail appends even when the name is a duplicate and always
 * raises OnAddMail. RemoveMail removes one occurrence and raises OnRemoveMail only when the name
 * was present.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MailManager : MonoSingleton<MailManager>
{
    public List<string> mails = new List<string>();

    public UnityAction OnAddMail = delegate { };
    
    public UnityAction OnRemoveMail = delegate { };

    public void AddMail(string mailName)
    {
        mails.Add(mailName);

        EventHelper.SafeCall(OnAddMail);
    }

    public void RemoveMail(string mailName)
    {
        if (mails.Contains(mailName))
        {
            mails.Remove(mailName);

            EventHelper.SafeCall(OnRemoveMail);
        }
    }
}
