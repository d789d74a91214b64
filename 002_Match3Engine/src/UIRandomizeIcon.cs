/*
 * On Start, gives this object's Image a sprite chosen at random from sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRandomizeIcon : MonoBehaviour
{
    public Sprite[] sprites;

    public void Start()
    {
        var image = GetComponent<Image>();
        var sp = this.sprites[UnityEngine.Random.Range(0, this.sprites.Length)];
        image.sprite = sp;
    }
}
