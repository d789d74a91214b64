/*
 * Keeps, per character name, a list of file names with no repeats, and later replays them in the
 * order added by passing each one to that character's AI component as an action stage. Replay does
 * nothing for an unknown name or a character without an AI component.
 */
using System.Collections.Generic;

namespace Assets.Scripts.AI
{
    public class AIActions
    {
        public Dictionary<string, List<string>> ActionsPool = new Dictionary<string, List<string>>();

        public void AddActionsToPool(string characterName, string fileName)
        {
            if (!ActionsPool.ContainsKey(characterName))
            {
                ActionsPool.Add(characterName, new List<string>());
            }

            // A file already listed for this character is skipped, so replay adds each stage once.
            if (!ActionsPool[characterName].Contains(fileName))
            {
                ActionsPool[characterName].Add(fileName);
            }
        }

        public void ReplayActions(string characterName)
        {
            if (ActionsPool.ContainsKey(characterName))
            {
                var aiComponent = GameController.Instance.GetCharacterByName(characterName).CharacterAI;
                if (aiComponent == null)
                    return;

                foreach (var fileName in ActionsPool[characterName])
                {
                    aiComponent.AddActionStage(fileName, false);
                }
            }
        }
    }
}
