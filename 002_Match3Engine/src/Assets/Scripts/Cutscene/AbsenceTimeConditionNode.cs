/*
 * Cutscene condition that is true while the game controller's absence time, in minutes, lies
 * between minAbsenceTime and maxAbsenceTime, both ends included, and is recomputed on each Update.
 */
using System.Xml.Serialization;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Quest")]
    public class AbsenceTimeConditionNode : ConditionNode
    {
        public int minAbsenceTime;
        public int maxAbsenceTime;

        public override void Update()
        {
            _state = MonoSingleton<GameController>.Instance.AbsenceTimeInMinutes >= minAbsenceTime &&
                     MonoSingleton<GameController>.Instance.AbsenceTimeInMinutes <= maxAbsenceTime;
        }
    }
}
