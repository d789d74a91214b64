using UnityEngine;

public class Entry : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		// Google Play sign-in is attempted only on Android.
		if (Application.platform == RuntimePlatform.Android)
		{
			GplayServices.InitAndConnect ();
		}
	}
	
}
