/*
 * Caches the combined special-offer popup window looked up by popupId when the part initialises;
 * starting the event only runs the base behaviour.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AddSaledTemplatePart : EventPart
{
	public string popupId;
	public List<string> saledTemplateNames = new List<string>();
    UICombinedSpecialOfferPopup combinedPopup;

	public override void OnInit()
	{
        combinedPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UICombinedSpecialOfferPopup>(popupId);
	}

	public override void StartEvent()
	{
		base.StartEvent();
	}
}
