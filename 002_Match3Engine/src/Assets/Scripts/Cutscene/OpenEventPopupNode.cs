/*
 * Variant of the popup node that opens a special-event popup and tells it which text set to show,
 * passed as the name of the enum member.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("UI")]
    public class OpenEventPopupNode : OpenPopupNode
    {
        public enum OpenConditon
        {
            START,
            FINISHED,
            ADVICE,
            FAILED,
        }

        public OpenConditon popupCondition;

        protected override void ShowPopup()
        {  
            UISpecialEventPopup newPopup =  MonoSingleton<UIMainController>.Instance.GetWindow<UISpecialEventPopup>(NameId);

            if (newPopup != null)
            {
                // ToString gives the member name, so FINISHED becomes "FINISHED", which matches
                // the popup's condition constants.
                newPopup.eventPopupCondition = popupCondition.ToString();
                newPopup.OpenPopup(OnClosePopupWindow);
            }

            if (DoNotWaitForFinish)
            {
                Finish();
            }			
        }
    }
}
