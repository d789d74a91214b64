/*
 * One marker on a segmented progress bar. It holds an integer value, shows it in an optional
 * label, and loads its image asset reference on Awake when one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class UIProgressBarPart : MonoBehaviour
{
    [SerializeField]
    protected TMP_Text m_Info;
    [SerializeField]
    protected Image m_Image;
    [SerializeField]
    protected int m_Value;

    [SerializeField]
    protected ImageAssetReference reference;
    public Image Image
    {
        get
        {
            return m_Image;
        }
    }

    void Awake()
    {
        if(reference)
        {
            reference.LoadObject();
        }
    }

    public virtual int GetValue()
    {
        return m_Value;
    }

    /// <summary>
    /// The value is always stored. The label is updated only when one is assigned.
    /// </summary>
    public virtual void SetValue(int value)
    {
        m_Value = value;
        if (m_Info != null)
        {
            m_Info.text = value.ToString();
        }
    }
}
