/*
 * Tournament score panel shown during a match-3 level, opened whenever the part starts a level.
 * When the part's score rises, a flying label carries the gain from the slot position to the score
 * label, and on arrival uiMaxScores grows; that change tweens uiMinScores, the displayed number,
 * up to the new target with a shake. A drop or no change resets both values to zero. Init must run
 * before the component is enabled, because OnEnable subscribes through m_Match3Part.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using TMPro;
using Tournaments.Match3;
using Match3Engine.ObjectPool;
using Match3Engine;

namespace Tournaments.UI
{
    public class UITournamentTaskPanelSubPart : UIEventWindow
    {
        #region Fields
        protected TournamentMatch3TaskLogicPart m_Match3Part;
        [SerializeField] protected TMP_Text scoresLabel;

        protected Sequence sequence;

        public float shakeDuration = 0.1f;
        /// <summary>
        /// uiMinScores is what the label shows and uiMaxScores is the total it counts toward; each
        /// fires its callback with the previous and new value.
        /// </summary>
        protected ChangingValue<int> uiMinScores;
        protected ChangingValue<int> uiMaxScores; 
        #endregion

        #region Behaviour
        public override void Init(SpecialEventItem item)
        {
            base.Init(item);
            uiMinScores = new ChangingValue<int>(0, OnUIMinScoresChanged);
            uiMaxScores = new ChangingValue<int>(0, OnUIMaxScoresChanged);
            m_Match3Part = item.GetPart<TournamentMatch3TaskLogicPart>();
            m_Match3Part.OnStartLevel += OpenWindow;
        }

        void OnEnable()
        {
            m_Match3Part.CurrentScores.OnValueChanged.AddListener(OnScoresChanged);
        }

        void OnDisable()
        {
            // Skips the unsubscribe when Init never assigned the part.
            if(m_Match3Part != null)
                m_Match3Part.CurrentScores.OnValueChanged.RemoveListener(OnScoresChanged);
        }

        void OnDestroy()
        {
            m_Match3Part.OnStartLevel -= OpenWindow;
        }

        protected virtual void OnUIMinScoresChanged(int prevScores, int newScores)
        {
            scoresLabel.text = newScores.ToString();
        }

        protected virtual void OnUIMaxScoresChanged(int prevScores, int newScores)
        {
            // Stops a running count-up so two tweens never write uiMinScores at once.
            if (sequence != null && sequence.IsPlaying())
                sequence.Kill();
            sequence = DOTween.Sequence();
            // Counts uiMinScores from its current shown value to uiMaxScores over one second; each
            // step fires OnUIMinScoresChanged, which rewrites the label.
            sequence.Append(
                DOTween.To(() => uiMinScores.Value, x => uiMinScores.Value = x, uiMaxScores.Value, 1).SetEase(Ease.OutExpo));
            if (shakeDuration > 0)
            {
                // Shake strength grows with the gain: going from 100 to 150 gives 5.
                float str = (newScores - prevScores) / 10f;
                sequence.Join(transform.DOShakeRotation(shakeDuration, str, 10, 90, true).
                    OnComplete(() => transform.rotation = Quaternion.identity));
            }

            sequence.Play();
        }

        protected virtual void OnScoresChanged(int prevScores, int newScores)
        {
            // Any rise launches a flight; a fall or an unchanged value clears the display, as at a
            // new level.
            if (prevScores < newScores)
                StartCoroutine(DoCollectScores(newScores - prevScores, m_Match3Part.SlotPosition.Value));
            else
            {
                uiMinScores.Value = 0;
                uiMaxScores.Value = 0;
            }
        }
        #endregion

        #region Logic
        protected virtual IEnumerator DoCollectScores(int deltaScores,Vector3 bornPosition)
        {
            Vector3 targetPosition = scoresLabel.transform.position;
            var flyObj = Match3Engine.ContentAssistant.main.GetItem<TournamentScoresFlyAnimation>("TournamentScoresSimpleCollectEffect",bornPosition);
            flyObj.transform.SetParent(MonoSingleton<HUDController>.Instance.SpecialItemsRoot);
            flyObj.transform.localScale = Vector2.one;
            flyObj.Text.text = deltaScores.ToString();
            flyObj.EndFontSize = scoresLabel.fontSize;
            float flyDuration = flyObj.FlyTo(targetPosition,Vector3.one,1);
            // Waits for the flight time that FlyTo returned before the arrival effects.
            yield return new WaitForSeconds(flyDuration);
            // A spark particle plays at the label, then the flying label is destroyed rather than
            // pooled.
            MonoSingleton<SessionAssistant>.Instance.Pool.Pop("SparckNoize_Particle", new AutoPushParticleEffect.Memento { position = targetPosition, rotation = Quaternion.identity });
            Destroy(flyObj.gameObject);
            // Each arrival adds its own delta, so flights of 30 and 20 leave the target at 50 and
            // restart the count-up.
            uiMaxScores.Value += deltaScores;
        }
        #endregion
    }
}
