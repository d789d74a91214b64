using TMPro;
using UnityEngine;

/// <summary>
/// One reward of a special offer, showing its amount.
/// </summary>
public class UISpecialOfferReward : MonoBehaviour
{
    [SerializeField]
    protected TMP_Text _rewardTextElement;

    public virtual void SetAmount(int amount)
    {
        _rewardTextElement.text = amount.ToString();
    }
}
