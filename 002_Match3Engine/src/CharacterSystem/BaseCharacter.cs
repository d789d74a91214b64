/*
 * Wraps a character GameObject and gives other code one place to move, rotate, show, hide,
 * activate and reskin it. Awake caches the transform and the sibling animator and movement
 * components, and subscribes to path-finding failures so they stop the current stage of the
 * assigned MainCharacterAI. OnDestroy undoes that subscription, raises OnRemoveCharacter once and
 * then drops all its handlers. SaveCharacterPosition and RestoreCharacterPosition share one stored
 * Vector3, so a restore with no earlier save moves the character to (0,0,0).
 */
using System;
using UnityEngine;

namespace CharacterSystem
{
    /// <summary>
    /// Unity adds a CharacterAnimatorController automatically when this component is added, so the
    /// GetComponent call in Awake finds one.
    /// </summary>
    [RequireComponent(typeof(CharacterAnimatorController))]
    public class BaseCharacter : MonoBehaviour
    {
        public event Action<BaseCharacter> OnRemoveCharacter;
        public string characterName;
        public Vector3 dialogueOffset;

        public CharacterAnimatorController AnimController;
        public MovementController MovementController;
        /// <summary>
        /// Not filled in Awake; when left unassigned, path-finding failures are ignored.
        /// </summary>
        public MainCharacterAI CharacterAI;
        public CharacterSkinManager skinManager;

        private Transform _transform;
        private Vector3 savedCharacterPosition;

        protected virtual void Awake()
        {
            AnimController = GetComponent<CharacterAnimatorController>();
            MovementController = GetComponent<MovementController>();
            _transform = transform;
            // MovementController is optional, so the event is subscribed only when one is present.
            if (MovementController)
            {
                MovementController.OnCantFindPath += OnCantFindPath;
            }
        }

        protected virtual void OnDestroy()
        {
            if (MovementController)
            {
                MovementController.OnCantFindPath -= OnCantFindPath;
            }

            if (OnRemoveCharacter != null)
            {
                OnRemoveCharacter(this);
                // Clearing the event after raising it means it can fire only once and no longer
                // holds references to its subscribers.
                OnRemoveCharacter = null;
            }
        }

        public void SetDefaultSkin()
        {
            CharacterSkinManager.CharacterSkin skin;
            // The skin is applied only when the manager reports a default skin was found.
            var result = skinManager.TrySetDefaultSkin(out skin);
            if (result)
                SetSkin(skin);
        }

        public void SetSkin(string skinName)
        {
            if (string.IsNullOrEmpty(skinName))
                return;
            var skin = skinManager.SetSkin(skinName);
            SetSkin(skin);
        }

        public void SetSkin(CharacterSkinManager.CharacterSkin skin)
        {
            // Only the first renderer of the extra-speed effect is replaced, and only when that
            // effect is in use; otherwise this method changes nothing.
            if (MovementController.extraSpeedMovement.useExtraSpeedMovement)
                MovementController.extraSpeedMovement.renderers[0] = skin.skin;
        }

        public void OnCantFindPath()
        {
            if(CharacterAI)
                CharacterAI.BreakStage();
        }
        public Vector3 GetPosition()
        {
            // _transform is set in Awake, so before then both getters return Vector3.zero instead
            // of throwing.
            if (_transform == null)
            {
                return Vector3.zero;
            }
            return _transform.position;
        }
        public Vector3 GetRotation()
        {
            if (_transform == null)
            {
                return Vector3.zero;
            }

            var rot = _transform.eulerAngles;
            return rot;
        }
        public void SetPosition(Vector3 pos)
        {
            _transform.position = pos;
        }
        public void SetRotation(Vector3 rot)
        {
            _transform.rotation = Quaternion.Euler(rot);
        }
        public void SetVisible(bool visible)
        {
            // The true argument includes inactive children, so hidden parts are switched as well.
            foreach (SkinnedMeshRenderer meshRenderer in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true))
                meshRenderer.enabled = visible;
            foreach (MeshRenderer meshRenderer in gameObject.GetComponentsInChildren<MeshRenderer>(true))
                meshRenderer.enabled = visible;

            var particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
            for (var i = 0; i < particleSystems.Length; i++)
            {
                if (visible)
                {
                    // Only stopped systems are played, so effects that are already running are not
                    // restarted.
                    if (particleSystems[i].isStopped)
                        particleSystems[i].Play();
                }
                else
                { particleSystems[i].Stop(); }
            }
            foreach (SpriteRenderer spriteRenderer in gameObject.GetComponentsInChildren<SpriteRenderer>(true))
                spriteRenderer.enabled = visible;

            var shadow = gameObject.GetComponentInChildren<CharacterShadow>(true);
            if (shadow)
            {
                // The shadow is switched by activating its GameObject rather than a renderer.
                shadow.gameObject.SetActive(visible);
            }
        }
        public void SetCharacterActive(bool active)
        {
            // Unity's overloaded null check also treats a destroyed object as null, so that case
            // logs an error instead of throwing.
            if (gameObject != null)
            {
                gameObject.SetActive(active);
                return;
            }
            Debug.LogError("Char gameObject == null");
        }

        public void SaveCharacterPosition()
        {
            savedCharacterPosition = GetPosition();
        }


        public void RestoreCharacterPosition()
        {
            SetPosition(savedCharacterPosition);
        }
    }
}
