/*
 * Cutscene action that opens the mail popup for the mail named mailName and finishes in the same
 * Start call, without waiting for the player. ForceFinish opens the popup too. ShowWindow must set
 * origin before opening, because UIMailPopup.OpenWindow instantiates that mail's prefab.
 */
using Mails;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable, NodeGroup("Mail")]
	public class ShowMailNode : ActionNode
	{
        public string mailName = string.Empty;

		public override void Start()
		{
			base.Start();

			ShowWindow();

			Finish();
		}

		public override void Finish()
		{
			base.Finish();
		}
		public override void Update() { }
		
		public override void ForceFinish()
		{
			base.ForceFinish();

			ShowWindow();
		}

		private void ShowWindow()
		{
			var mailWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIMailPopup>("MailPopup");
			mailWindow.origin = ResourceManager.GetAllMails().GetMail(this.mailName);
			mailWindow.OpenWindow();
		}
	}
}
