/*
 * Drives a Spine UI character. Awake assigns skeleton data from an asset bundle. Start sorts the
 * skeleton's animations by index, taking the first actionsAmount as actions and the rest as idles,
 * then plays a weighted random idle. Each completed idle chains the next one. SetBoosterActionAnim
 * plays an action chosen by power, and no other action can start until it completes.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class UIDalbefenAnim : MonoBehaviour
{
    const string m_SkinNameDefault = "lemur";
    const string m_SkinNameEvent = "mummy";

    //------------------ parameters -----------------
    [SerializeField] private int actionsAmount = 4;
    [SerializeField] private int idlesAmount = 4;

    [SerializeField]
    private SkeletonGraphic skelAnim;

    private SkeletonData skelData;
    private string[] actionNames;
    private string[] idleNames;
    private int totalAnimationsAmount;
    private bool isActionPlaying;


    public bool NeedEventReskin => MonoSingleton<GameController>.Instance.EventController.GetMatch3ReskinPart() != null;

    private void Awake()
    {
	    skelAnim.skeletonDataAsset = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<SpineUIData>("commonresources", "Assets/SettingsBundles/SpineUIData.asset", true).GetAnimation("lemur_SkeletonData");
    }
    
    private void Start()
    {
        if (skelAnim != null)
        {
            actionNames = new string[actionsAmount];
            idleNames = new string[idlesAmount];
            skelAnim.initialSkinName = m_SkinNameDefault;
            
            skelAnim.Initialize(true);
            skelData = skelAnim.SkeletonData;
            
            totalAnimationsAmount = skelData.Animations.Items.Length;

            // An error is logged when the configured action and idle counts do not add up to the
            // number of animations in the skeleton.
            if (actionsAmount + idlesAmount != totalAnimationsAmount)
            {
                Debug.LogError("Idles or actions amount have not setted correctly! ", gameObject);
            }

            for (int i = 0; i < totalAnimationsAmount; i++)
            {
                if (i < actionsAmount)
                {
                    actionNames[i] = skelData.Animations.Items[i].Name;
                }
                else
                {
                    // Idle names are stored from index 0, so the skeleton's index is shifted back
                    // by the number of actions.
                    idleNames[i-actionsAmount] = skelData.Animations.Items[i].Name;
                }
            }
            
            SetStartAnim();
        }
        else
        {
            Debug.LogError("Not Assigned Skeleton Animation", gameObject);
        }
    }

    private void SetStartAnim()
    {
        skelAnim.AnimationState.SetAnimation(0, idleNames[GetRandomIndex()], false).Complete += SetIdleAnim;
    }

    private void SetIdleAnim(TrackEntry entry)
    {
        skelAnim.AnimationState.Complete -= SetIdleAnim;
        skelAnim.AnimationState.SetAnimation(0, idleNames[GetRandomIndex()], false).Complete += SetIdleAnim;
    }

    private void OnActionAnimComplete(TrackEntry entry)
    {
        skelAnim.AnimationState.Complete -= OnActionAnimComplete;
        isActionPlaying = false;
    }

    private int GetRandomIndex()
    {
        // Random.Range with integers excludes its upper bound, so values run from 0 to 5. The
        // mapping gives idle 0 and idle 1 a third each, and idle 2 and idle 3 a sixth each. This
        // needs at least four idles.
        int indexToIdlesArray = UnityEngine.Random.Range(0, 6);
        
        if (indexToIdlesArray < 2) return 0;
        else if (indexToIdlesArray < 4) return 1;
        else if (indexToIdlesArray < 5) return 2;
        else return 3;
    }

    public void SetBoosterActionAnim(int power)
    {
        if(isActionPlaying) return;
        
        isActionPlaying = true;
        // Power 2 or less picks action 0, and power 5 or more picks action 3. For example, power 4
        // gives index 2.
        int indexToActionsArray = Mathf.Clamp(power - 2, 0, 3);
        // The action loops, but its first completion runs SetIdleAnim, which replaces it with an
        // idle. OnActionAnimComplete then clears the flag so another action can start.
        skelAnim.AnimationState.SetAnimation(0, actionNames[indexToActionsArray], true).Complete += SetIdleAnim;
        skelAnim.AnimationState.Complete += OnActionAnimComplete;
    }
}
