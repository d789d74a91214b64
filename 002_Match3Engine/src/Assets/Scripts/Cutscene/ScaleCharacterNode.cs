/*
 * Scales a named character uniformly along an AnimationCurve. Without immediate, the scale plays
 * out over time in Update; with immediate, Start jumps straight to the value of the curve's last
 * key. The character is looked up once in Start, and if it is missing the node finishes without
 * scaling.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class ScaleCharacterNode : ActionNode
    {
        public string characterName;
        public bool immediate;
        public AnimationCurve Curve;

        private float _curveTimer;
        private float _curveScale;
        private CharacterSystem.BaseCharacter _character;

        public override void Start()
        {
            base.Start();
            CashCharacter();
            if (_character == null)
            {
                Finish();
            }
            else if (immediate)
            {
                ForceScaleCharacter();
            }
        }

        public override void Update()
        {
            base.Update();
            if (_character == null)
            {
                return;
            }
            if (!immediate)
            {
                ScaleCharacter();
            }
        }

        void CashCharacter()
        {
            _character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName);
        }

        void ScaleCharacter()
        {
            _curveTimer += Time.deltaTime;

            // The curve value is used on all three axes, so a value of 1.2 gives a localScale of
            // (1.2, 1.2, 1.2).
            _curveScale = Curve.Evaluate(_curveTimer);
            _character.transform.localScale = new Vector3(_curveScale, _curveScale, _curveScale);

            // The node ends once elapsed time reaches the last key's time. The final frame may
            // evaluate slightly past that time.
            if (_curveTimer >= Curve[Curve.length - 1].time)
            {
                Finish();
            }
        }

        void ForceScaleCharacter()
        {
            float characterSize = Curve[Curve.length - 1].value;
            _character.transform.localScale = new Vector3(characterSize, characterSize, characterSize);
            Finish();
        }
    }
}
