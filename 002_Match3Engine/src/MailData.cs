/*
 * Mirrors MailManager's mail list: Update pulls it and Apply pushes it back as the same list
 * reference, and both are skipped when no MailManager instance exists.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class MailData : BaseData
{
    public List<string> mails = new List<string>();
    
    public override void Update()
    {
        if(MonoSingleton<MailManager>.HasInstance)
            this.mails = MonoSingleton<MailManager>.Instance.mails;
    }

    public override void Apply()
    {
        if(MonoSingleton<MailManager>.HasInstance)
            MonoSingleton<MailManager>.Instance.mails = this.mails;
    }
}
