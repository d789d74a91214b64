/*
 * Replaces a named character's movement pathfinder with a waypoint pathfinder loaded by name from
 * the Navigations resources, then finishes at once. When the character is not found, nothing
 * changes and the node still finishes.
 */
using System;
using CharacterSystem;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Change pathfinder on character.
    /// </summary>
    [Serializable]
    [NodeGroup("CutScene")]
    public class ChangePathFinderNode : ActionNode
    {
        #region Variables

        public string characterName;
        public string pathfinderName;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();
            BaseCharacter baseCharacter = GameController.Instance.GetCharacterByName(characterName);
            if (baseCharacter)
            {
                WaypointPathfinder changeablePathfinder =
                    ResourceManager.GetResource<WaypointPathfinder>("Navigations", pathfinderName);
                baseCharacter.MovementController.pathfinder = changeablePathfinder;
            }
            Finish();
        }

        #endregion
    }
}
