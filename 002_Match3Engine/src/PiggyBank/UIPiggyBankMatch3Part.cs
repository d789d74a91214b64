/*
 * Runs the piggy bank coin animation after a match3 level completes, then closes itself. Init
 * subscribes to three changing values on the match3 task part and copies them into UI-side values
 * whose callbacks write the texts. The earned value is the reward times the active buy part's
 * multiplier, and the level-complete event opens the window. ShowRoutine waits for the window to
 * finish opening, counts the earned text down while a fixed number of coins fly in one after
 * another, shows the balance, waits 1.5 seconds and closes. Init must run before OpenWindow does
 * anything, and OnDestroy removes the subscriptions again.
 */
using System.Collections;
using DG.Tweening;
using Match3Engine;
using PiggyBank.Match3;
using TMPro;
using UnityEngine;

namespace PiggyBank
{
    public class UIPiggyBankMatch3Part : UIEventWindow
    {
        [SerializeField, Header("Piggy bank match3 part")]
        protected TMP_Text m_CoinsBalanceText;

        [SerializeField]
        protected TMP_Text m_CoinsEarnedText;

        [SerializeField]
        protected FlyPath m_FlyPath;

        [SerializeField]
        protected RectTransform m_Root;

        [SerializeField]
        protected RectTransform m_CoinsBalanceRoot;

        [SerializeField]
        protected RectTransform m_AnimatedTarget;

        [SerializeField]
        protected GameObject m_FlyObjectAsset;

        [SerializeField]
        protected GameObject m_CollectEffectTemplate;

        [SerializeField]
        protected RectTransform m_CollectEffectRoot;

        /// <summary>
        /// The same number of coins flies whatever the reward is. Together with the delay and
        /// flight duration it sets the animation length: with the defaults, 10 * 0.1 + 1 = 2
        /// seconds.
        /// </summary>
        [SerializeField]
        protected int m_MaxFlyCoinsCount = 10;

        [SerializeField]
        protected float m_CoinFlyDuration = 1f;

        [SerializeField]
        protected float m_CoinDelayDuration = 0.1f;

        [SerializeField]
        protected float m_CoinTargetScale = 0.25f;

        /// <summary>
        /// This is the last raw reward reported by the match3 part, before the multiplier is
        /// applied.
        /// </summary>
        protected int coinsReward;
        /// <summary>
        /// This is read once in Init, so it stays at the multiplier of the buy part that was active
        /// then.
        /// </summary>
        protected int multipler;

        protected PiggyBankMatch3TaskLogicCorePart m_Match3Part;

        /// <summary>
        /// This holds only the most recently started squash tween, because each coin arrival
        /// overwrites it.
        /// </summary>
        protected Sequence rewardTargetAnim;
        protected Sequence sequence;

        protected ChangingValue<int> uiMinBalance;
        /// <summary>
        /// This value has no change callback, so it only stores the new balance and updates no
        /// text.
        /// </summary>
        protected ChangingValue<int> uiMaxBalance;
        protected ChangingValue<int> uiEarnedBalance;

        protected PiggyBankEventCoreItem m_PiggyBankEventItem;
        protected PiggyBankBuyIapEventPart m_PiggyBankPart;

        private SimpleBezierMatch3FlyAnimation m_FlyObject;

        /// <summary>
        /// The component is looked up on the asset once and cached. CollectCoin clones it for every
        /// coin.
        /// </summary>
        protected SimpleBezierMatch3FlyAnimation FlyObject
        {
            get
            {
                if ( m_FlyObject == null )
                {
                    m_FlyObject = m_FlyObjectAsset.GetComponent<SimpleBezierMatch3FlyAnimation>();
                }

                return m_FlyObject;
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException for an event item that is not a
        /// PiggyBankEventCoreItem. base.Init runs first, before any field here is set.
        /// </summary>
        public override void Init( SpecialEventItem eventItem )
        {
            base.Init( eventItem );

            m_PiggyBankEventItem = ( PiggyBankEventCoreItem ) eventItem;
            m_PiggyBankPart = m_PiggyBankEventItem.GetActiveBuyIapPart();
            multipler = m_PiggyBankPart.Multipler;

            m_Match3Part = eventItem.GetPart<PiggyBankMatch3TaskLogicCorePart>();
            m_Match3Part.CoinsReward.OnValueChanged.AddListener( OnCoinsRewardChanged );
            m_Match3Part.PrevBalance.OnValueChanged.AddListener( OnPrevBalanceChanged );
            m_Match3Part.NewBalance.OnValueChanged.AddListener( OnNewBalanceChanged );

            m_Match3Part.OnCompleteLevel += OpenWindow;

            // The callback gets the previous and new value and writes the new one into the balance
            // text.
            uiMinBalance = new ChangingValue<int>( 0, ( prevBalance, newBalance ) =>
            {
                m_CoinsBalanceText.text = newBalance.ToString();
            } );

            uiMaxBalance = new ChangingValue<int>( 0 );

            uiEarnedBalance = new ChangingValue<int>( 0, ( prevBalance, newBalance ) =>
            {
                m_CoinsEarnedText.text = newBalance.ToString();
            } );
        }

        private void OnDestroy()
        {
            // This returns here when Init never ran, because nothing was subscribed.
            if ( m_Match3Part == null )
            {
                return;
            }

            m_Match3Part.CoinsReward.OnValueChanged.RemoveListener( OnCoinsRewardChanged );
            m_Match3Part.PrevBalance.OnValueChanged.RemoveListener( OnPrevBalanceChanged );
            m_Match3Part.NewBalance.OnValueChanged.RemoveListener( OnNewBalanceChanged );

            m_Match3Part.OnCompleteLevel -= OpenWindow;
        }

        protected void OnCoinsRewardChanged( int prevCoins, int newCoins )
        {
            coinsReward = newCoins;
            // For example, a reward of 5 with a multiplier of 3 shows 15 in the earned text.
            uiEarnedBalance.Value = coinsReward * multipler;
        }

        protected void OnPrevBalanceChanged( int prevBalance, int newBalance )
        {
            uiMinBalance.Value = newBalance;
        }

        protected void OnNewBalanceChanged( int prevBalance, int newBalance )
        {
            uiMaxBalance.Value = newBalance;
        }

        public override void OpenWindow()
        {
            // Without Init there is no event item, so the window stays closed.
            if ( m_PiggyBankEventItem == null )
            {
                return;
            }

            base.OpenWindow();

            // Under a window closed already (the player left the level's window first) no coin can fly.
            if ( !gameObject.activeInHierarchy )
            {
                HideWindowImmediately();
                return;
            }

            // The HUD is hidden only after the routine starts, and only if a HUDController
            // instance exists.
            StartCoroutine( ShowRoutine() );

            if ( MonoSingleton<HUDController>.Instance != null )
            {
                MonoSingleton<HUDController>.Instance.HideHUD();
            }
        }

        public override void CloseWindow()
        {
            base.CloseWindow();
            // Stopping coroutines cancels coins whose staggered start has not come yet, so none
            // spawn after closing.
            StopAllCoroutines();

            // Destroy takes effect at the end of the frame, so childCount and GetChild(i) still
            // see every child while this loop runs. Coins still in flight are removed with the
            // collect effect.
            for ( int i = 0; i < m_Root.childCount; i++ )
            {
                Transform tr = m_Root.GetChild( i );
                Destroy( tr.gameObject );
            }

            for ( int i = 0; i < m_CollectEffectRoot.childCount; i++ )
            {
                Transform tr = m_CollectEffectRoot.GetChild( i );
                Destroy( tr.gameObject );
            }
        }

        protected virtual IEnumerator ShowRoutine()
        {
            // The balance stays hidden while coins fly and appears only once the animation ends.
            m_CoinsBalanceRoot.gameObject.SetActive( false );

            yield return new WaitUntil( IsWindowCompletelyOpen );

            if ( !m_PiggyBankEventItem.IsFullByStage )
            {
                DoEarnedCoinsInfo();
                DoCollectCoins();

                // This wait is one delay step past the launch of the last coin, plus one flight;
                // with the defaults it is 2 seconds.
                yield return new WaitForSeconds( m_MaxFlyCoinsCount * m_CoinDelayDuration + m_CoinFlyDuration );

                StopAnimatePartOnCollect();
            }
            else
            {
                // When the bank is full for this stage, no coin flies and the balance text shows
                // the localized full message.
                m_CoinsBalanceText.text = Language.Get( "PiggyBank.Full", "Events" );
            }

            m_CoinsBalanceRoot.gameObject.SetActive( true );
            yield return new WaitForSeconds( 1.5f );

            CloseWindow();
        }
     
        /// <summary>
        /// This tweens the earned number from its current value down to 0 over the same span as the
        /// coin flight. It starts after two delay steps (0.2 s with the defaults), and OutExpo
        /// makes most of the drop happen early.
        /// </summary>
        protected virtual void DoEarnedCoinsInfo()
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append( DOTween.To( () => uiEarnedBalance.Value, x => uiEarnedBalance.Value = x, 0, m_MaxFlyCoinsCount * m_CoinDelayDuration + m_CoinFlyDuration ).SetEase( Ease.OutExpo ) );
            sequence.SetDelay( m_CoinDelayDuration * 2f );
            sequence.Play();
        }

        /// <summary>
        /// All coroutines start in the same frame; each one staggers itself using its index.
        /// </summary>
        protected virtual void DoCollectCoins()
        {
            for ( int i = 0; i < m_MaxFlyCoinsCount; i++ )
            {
                StartCoroutine( CollectCoin( i ) );
            }
        }

        protected virtual IEnumerator CollectCoin( int i )
        {
            // Coin i starts after i delay steps, so coin 3 starts after 0.3 s with the defaults.
            yield return new WaitForSeconds( i * m_CoinDelayDuration );

            var flyObject = InstantiateExtension.InstantiateClone( this, FlyObject, m_Root, global::Sibling.SetAsLastSibling );
            flyObject.transform.SetParent( m_Root );
            flyObject.transform.position = m_FlyPath.spawnPostion.position;
            flyObject.transform.localScale = Vector3.one;

            // The coin takes the size of the spawn point's rect. Both transforms must be
            // RectTransforms, because GetRectTransform returns null for a plain Transform.
            flyObject.transform.GetRectTransform().sizeDelta = new Vector2( m_FlyPath.spawnPostion.GetRectTransform().rect.width, m_FlyPath.spawnPostion.GetRectTransform().rect.height );

            AudioAssistant.Shot( "CoinsAdd" );

            // The coin follows a bezier curve through p1 and p2 to the target and shrinks to a
            // quarter of its scale with the default m_CoinTargetScale.
            float flyDuration = flyObject.FlyTo( m_FlyPath.targetPosition.position, m_FlyPath.p1.position, m_FlyPath.p2.position, flyObject.transform.localScale * m_CoinTargetScale, m_CoinFlyDuration );
            yield return new WaitForSeconds( flyDuration );

            // The collect effect is created only if none exists yet, so at most one lives until
            // CloseWindow clears the root.
            if ( m_CollectEffectRoot.childCount < 1 )
            {
                Instantiate( m_CollectEffectTemplate, m_CollectEffectRoot );
            }

            AnimatePartOnCollect();

            Destroy( flyObject.gameObject );
        }

        /// <summary>
        /// Each arrival squashes the target, 1.075 wide and 0.975 high in 0.05 s, then eases it
        /// back to 1 in 0.1 s.
        /// </summary>
        protected virtual void AnimatePartOnCollect()
        {
            rewardTargetAnim = DOTween.Sequence();
            rewardTargetAnim.Append( m_AnimatedTarget.DOScaleX( 1.075f, 0.05f ).SetEase( Ease.OutCubic ) );
            rewardTargetAnim.Join( m_AnimatedTarget.DOScaleY( 0.975f, 0.05f ).SetEase( Ease.OutCubic ) );
            rewardTargetAnim.Append( m_AnimatedTarget.DOScaleX( 1f, 0.1f ).SetEase( Ease.InCubic ) );
            rewardTargetAnim.Join( m_AnimatedTarget.DOScaleY( 1f, 0.1f ).SetEase( Ease.InCubic ) );
        }

        protected virtual void StopAnimatePartOnCollect()
        {
            // Kill(false) stops the tween where it is instead of completing it, so the scale is
            // reset by hand to undo a half-finished squash.
            rewardTargetAnim.Kill( false );
            m_AnimatedTarget.localScale = Vector3.one;
        }

        /// <summary>
        /// The body is empty so the escape button does not close this window.
        /// </summary>
        public override void TryCloseWindowByEscapeButton()
        {
        }
    }
}

public static class TransformExtensions
{
    /// <summary>
    /// For a plain Transform this logs an error with the object as context and returns null.
    /// </summary>
    public static RectTransform GetRectTransform( this Transform transform )
    {
        if ( transform is RectTransform rectTransform )
        {
            return rectTransform;
        }

        Debug.LogError( "Can not cast this transform to rect transform", transform.gameObject );
        return null;
    }
}
