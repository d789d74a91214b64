/*
 * Moves the camera during a cutscene and waits until it arrives. Start freezes finger control and
 * picks one target in priority order: a named character, then a GameObject found by name, then the
 * fixed point (x, y). Update finishes once the controller stops moving to its target. Finish
 * unfreezes the camera, resets its speed and, when DetachCamera is set, drops the followed
 * transform.
 */
using System;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Node, that moves camera to specified position.
    /// </summary>
    [Serializable]
    [NodeGroup("Camera")]
    public class CameraNode : ActionNode
    {
        #region Variables

        public float Speed = 1f;
        public float x;
        public float y;
        [Tooltip("Character name")]
        public string CharacterToFollow;
        [Tooltip("GameObject name\n(if \"CharacterToFollow\" null or empty)")]
        public string ObjectToFollow;
        public bool DetachCamera;

        private CameraController _cameraController;
        private Vector2 _target;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();

            _target = new Vector2(x, y);
            _cameraController = CameraController.Instance;
            // Блочим камеру от изменения позиции пальцем
            _cameraController.IsFreezed = true;
            if (!String.IsNullOrEmpty(CharacterToFollow))
            {
                BaseCharacter baseCharacter = GameController.Instance.GetCharacterByName(CharacterToFollow);
                if (baseCharacter)
                {
                    // Every branch scales the controller's default lerp value by Speed; for
                    // example, Speed 2 with a default of 0.1 gives 0.2.
                    _cameraController.SetTargetTransform(baseCharacter.transform, _cameraController.defaultLerpValue * Speed);
                }
            }
            else if (!String.IsNullOrEmpty(ObjectToFollow))
            {
                var targetObject = GameObject.Find(ObjectToFollow);
                _cameraController.SetTargetTransform(targetObject.transform, _cameraController.defaultLerpValue * Speed);
            }
            else
            {
                // The 2D target maps to world X and Z, with Y held at 0.
                _cameraController.MoveCameraByTargetPosition(new Vector3(_target.x, 0, _target.y),  _cameraController.defaultLerpValue*Speed);
            }
        }
        public override void Finish()
        {
            base.Finish();
            if (DetachCamera)
            {
                _cameraController.ResetTargetTransform();
            }
            // Разблочим камеру
            _cameraController.IsFreezed = false;
            _cameraController.ResetSpeed();
        }

        public override void Update()
        {
            if (!_cameraController.IsMovingToTarget)
            {
                Finish();
            }
        }

        #endregion
    }
}
