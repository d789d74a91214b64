using UnityEngine;
using UnityEngine.UI;

public class ImageResizer : MonoBehaviour
{
    [SerializeField]
    private Image m_view;

    public RectTransform background;
    public RectTransform canvasRect;

    protected Image m_View { get { return m_view; } set { m_view = value; } }

    float width;
    float height;

    Vector2 imageSize;

    private void Awake()
    {
        // Screen size is read once in Awake, so later resolution or orientation changes are not
        // picked up.
        width = Screen.width;
        height = Screen.height;
    }

    protected virtual void Start()
    {
        // Must run first: RecalculateSize reads m_view.sprite, so the Image has to be found before
        // sizing.
        UpdateSprite();
        RecalculateSize();
    }

    public virtual void UpdateSprite()
    {
        if (m_view == null)
        {
            m_view = GetComponent<Image>();
        }
    }

    private void RecalculateSize()
    {
        if (CheckProportions())
        {
           
            //set image's x = the size of the screen 
            imageSize = new Vector2();
            imageSize.x = canvasRect.rect.width;
            //using the screen x edit the y
            imageSize.y = imageSize.x * m_view.sprite.bounds.size.y / m_view.sprite.bounds.size.x;
            //apply
            background.sizeDelta = imageSize;
        }
        else
        {
          
            //set image's y = the size of the screen 
            imageSize = new Vector2();
            imageSize.y = canvasRect.rect.height;
            //using the screen y edit the x
            imageSize.x = imageSize.y * m_view.sprite.bounds.size.x / m_view.sprite.bounds.size.y;
            //apply
            background.sizeDelta = imageSize;
        }
    }

    /// <summary>
    /// Compares screen aspect with sprite aspect; a tie counts as wide. E.g. 1920/1080 ≈ 1.78
    /// against a 1.5 sprite gives true, so width is matched.
    /// </summary>
    private bool CheckProportions()
    {
        //checks proportions. true - wide; false - tall
        return (float)width / (float)height >= m_view.sprite.bounds.size.x / m_view.sprite.bounds.size.y;
    }
}
