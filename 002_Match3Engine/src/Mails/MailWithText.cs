/*
 * Text mail data that holds its text and returns the serialized UIMailWithText prefab as its view.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Mails
{
	[NodeGroup("Text mail")]
	public class MailWithText : MailInfo
	{
		public string   Text;

		[SerializeField]
		private UIMailWithText  prefab;

		public override UIMailObject GetPrefab()
		{
			return prefab;
		}
	}
}
