/*
 * Training enums with explicit values: animal kinds with other at 0, cutscene states, and statuses
 * where completed follows unlocked, locked and bought. It also holds one item-name constant.
 */
namespace Training
{
    public enum AnimalType
    {
        other = 0,
        tigers = 1,
        lions = 2,
        elephants = 3,
        zebras = 4,
        panda = 5,
        rhinos = 6,
        boar = 7,
        lynx = 8,
    }

    public enum CutsceneState
    {
        NotOpen = 0,
        Finished = 1,
    }

    public enum TrainingStatus
    {
        unlocked = 0,
        locked = 1,
        bought = 2,
        completed = 3,
    }

    public static class TrainingConstants
    {
        public const string TRAINING_ITEM = "Training";
    }
}
