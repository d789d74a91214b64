/*
 * Shows the game window's blackout screen with an optional text key and finishes after Duration
 * seconds plus the screen's own animation time.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class BlackoutScreenNode : ActionNode
    {
        public string TextKey;
        public int Duration;

        private UIBlackoutScreen _blackoutScreen;
        private float _endTime;
        
        public override void Start()
        {
            base.Start();
            
            // MaxValue keeps Update from finishing while the real end time is still unset.
            _endTime = Single.MaxValue;
            
            var canvas = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");

            _blackoutScreen = canvas.blackoutScreen;

            // For example, Time.time 10, Duration 3 and animDuration 1 give an end time of 14. The
            // node finishes on the first frame after time passes 14.
            _endTime = Time.time + Duration + _blackoutScreen.animDuration;
            
            _blackoutScreen.Show(TextKey);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            if (_endTime < Time.time)
            {
                Finish();
            }
        }
    }
}
