/*
 * Cutscene states: NotOpen is 0 and so the default, and Finished is 1.
 */
namespace Puzzle
{
    public enum CutsceneState
    {
        NotOpen,
        Finished
    }
}
