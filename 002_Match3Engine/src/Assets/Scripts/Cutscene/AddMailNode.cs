/*
 * Adds the named mail to the mail manager and finishes at once. The mail is added inside the
 * overridden Finish after base.Finish, so Start adds it by calling Finish. ForceFinish adds it
 * directly.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Mail")]
    public class AddMailNode : ActionNode
    {
        public string mailName = string.Empty;

        public override void Start()
        {
            base.Start();

            Finish();
        }

        public override void Finish()
        {
            base.Finish();

            AddMail();
        }

        /// <summary>
        /// This empty override replaces the base Update, so no per-frame work runs for this node.
        /// </summary>
        public override void Update()
        {
        }

        public override void ForceFinish()
        {
            base.ForceFinish();

            AddMail();
        }

        void AddMail()
        {
            MailManager.Instance.AddMail(mailName);
        }
        
        
    }
}
