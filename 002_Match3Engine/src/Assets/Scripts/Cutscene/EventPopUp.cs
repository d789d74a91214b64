/*
 * Event node listed under the "Event/Popup" node group that only stores a popup template name; its
 * initialization does nothing.
 */
using System;
using DG.Tweening;
using Products;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Event/Popup")]
    public class EventPopup : EventPart
    {
        public string Template;

        public override void OnInit() { }
    }
}
