/*
 * Gives this Image its own copy of the shine material, seeds its shine parameters and sets the
 * Animator's playback speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShineHelper : MonoBehaviour
{
	[Range(0, 2)]  public float speed = 0.35f;
	[Range(0, 1)]  public float shineLocation;
    [Range(0, 1)] public float shineWidth = 0.035f;
    [Range(0, 2)] public float power = 0.5f;
	public Material shineMaterial;
	private Image _image;
	
	void Start ()
	{
		_image = GetComponent<Image> ();
		// Instantiate gives this object a separate material, so later writes don't change other
		// images that use shineMaterial.
		_image.material = Instantiate(shineMaterial);
        _image.material.SetFloat("_ShineLocation", shineLocation);
        _image.material.SetFloat("_ShineWidth", shineWidth);
        _image.material.SetFloat("_Power", power);

        GetComponent<Animator>().speed = speed;
    }

    private void Update()
    {
        // Pushed every frame, so runtime changes to shineLocation reach the copied material.
        _image.material.SetFloat("_ShineLocation", shineLocation);
    }
}
