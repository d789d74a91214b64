/*
 * Abstract cutscene node describing a mail: its key, its sender icon location, and the
 * UIMailObject prefab that UIMailPopup instantiates.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Mails
{
	public abstract class MailInfo : Assets.Scripts.Cutscene.Node
	{
		public string key;
		public string senderIconPath;
		public string senderIconBundle;

        public abstract UIMailObject GetPrefab();
    }
}
