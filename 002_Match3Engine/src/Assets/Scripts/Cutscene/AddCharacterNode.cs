/*
 * Creates a character prefab at the configured point and looks the character up by name. It can
 * set the character's facing, instantly or by turning, and it pauses the character's AI if it has
 * one before adding the character to the storage cache. Start finishes right after creating the
 * character. ForceFinish runs base.ForceFinish and then creates it again.
 */
using System;
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class AddCharacterNode : ActionNode
    {
        public string characterPrefabName;
        public string characterName;

        public float positionx;
        public float positiony;
        public float positionUp;

        public bool applyStartDirection;
        public bool immediate;
        public int startDirection;

        private Vector3 _characterPosition;

        public override void Start()
        {
            base.Start();
            
            AddCharacter();

            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            AddCharacter();
        }

        void AddCharacter()
        {
            // positionUp maps to the vertical Y axis and positiony maps to Z. For example, (x 1, y
            // 2, Up 3) gives (1, 3, 2).
            _characterPosition = new Vector3(positionx, positionUp, positiony);
            
            string prefab = characterPrefabName;
            // A null or empty prefab name falls back to characterName.
            if (string.IsNullOrEmpty(characterPrefabName))
            {
                prefab = characterName;
            }

            GameController.Instance.CreateCharacterInScene(prefab, new Vector3(_characterPosition.x, _characterPosition.y, _characterPosition.z), Vector3.zero, true);
            // The lookup is by characterName. If it finds nothing, the method returns before
            // setting the direction or caching, but Start still finishes the node.
            var baseCharacter = GameController.Instance.GetCharacterByName(characterName);

            if (baseCharacter == null)
            {
                return;
            }

            if (applyStartDirection)
            {
                // immediate snaps the character to startDirection. Otherwise SetDirection is used,
                // which may turn the character over time.
                if (immediate)
                {
                    baseCharacter.MovementController.SetDirectionImmediate(startDirection);
                }
                else
                {
                    baseCharacter.MovementController.SetDirection(startDirection);
                }
            }

            var ai = baseCharacter.CharacterAI;
            // Only characters with an AI are paused and set to ignore waypoints.
            var isMainCharacter = ai != null;

            if (isMainCharacter)
            {
                ai.Pause(true);
                baseCharacter.MovementController.SetIgnoreWaypoints(true);
            }
            
            StorageController.Instance.AddCharactersInCache(baseCharacter);
        }
    }
}
