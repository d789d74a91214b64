/*
 * Serializable settings for a building: a name and an ordered list of steps. Each step has a name,
 * a back-office id, a step kind, a shop status, and a customization price and sprite name. The
 * field initializers give a fresh instance an empty step list and a non-null customization record.
 */
using System;
using System.Collections.Generic;

namespace BuildingSettingsSpace
{
    [Serializable]
    public class BuildingData
    {
        [Serializable]
        public class StepData
        {
            [Serializable]
            public class CustomizationData
            {
                public int price;
                public string sprite;
            }

            public enum StepType
            {
                /// <summary>
                /// The @ prefix lets the reserved word default serve as the member name.
                /// </summary>
                @default,
                progress,
                final,
            }

            public string name;
            public int backofficeId;
            public StepType stepType;
            public Shop.Status status;
            public CustomizationData customizationData = new CustomizationData();
        }

        public string name;
        public List<StepData> steps = new List<StepData>();
    }
}
