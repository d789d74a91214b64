/*
 * Plays the parrot's collect or idle animation by clip name on a legacy Animation component.
 */
using Match3Engine.Core;
using UnityEngine;

namespace Match3Engine
{
    public class ParrotBody : MonoBehaviour
    {

        [SerializeField]
        private string collectAnimationName;

        [SerializeField]
        private string idleAnimationName;

        [SerializeField]
        private Animation myAnimation;

        [SerializeField]
        private ArtRootComponent artRoot;

        private void Start()
        {

        }

        public void PlayCollectAnim()
        {
            // Lifts the art to sorting order 150 before collecting; idle playback does not lower
            // it again.
            artRoot.SetOrderLayer(150);
            myAnimation.Play(collectAnimationName);
        }

        public void PlayIdleAnim()
        {
            myAnimation.Play(idleAnimationName);
        }
    }
}
