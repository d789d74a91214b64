/*
 * Keeps a cutscene step running for a set time. Start computes an end time of now plus Duration
 * plus the screen's animDuration, and Update finishes once Time.time passes it. For example,
 * Duration 3 and animDuration 1 starting at time 10 end after time 14.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class BuildingScreenNode : ActionNode
    {
        public string TextKey;
        public int Duration;

        private UIBuildingScreen _buildingScreen;
        private float _endTime;

        #region BaseMethods

        public override void Start()
        {
            base.Start();

            _endTime = Single.MaxValue;
            _endTime = Time.time + Duration + _buildingScreen.animDuration;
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

        #endregion
    }


}
