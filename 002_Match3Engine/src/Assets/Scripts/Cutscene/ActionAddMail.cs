/*
 * Cutscene action that keeps all of ActionBase's behaviour unchanged.
 */
using Assets.Scripts.Core;

namespace Assets.Scripts.Cutscene
{
	internal class ActionAddMail : ActionBase
	{
	}
}
