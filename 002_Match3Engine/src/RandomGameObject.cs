/*
 * Activates one randomly chosen object from the array and hides the rest, each time the component
 * is enabled while autoStart is on.
 */
using UnityEngine;

public class RandomGameObject : MonoBehaviour
{
    /// <summary>
    /// Must be non-empty when SetRandom runs, because indexing an empty array fails.
    /// </summary>
    public GameObject[] objects;
    public bool autoStart = true;

    protected virtual void OnEnable()
    {
        if (autoStart)
        {
            SetRandom();
        }
    }

    //activate one object
    public virtual void SetRandom()
    {
        HideAll();

        //generate one of the object in the array
        int index = UnityEngine.Random.Range(0, objects.Length);

        //display
        objects[index].SetActive(true);
    }

    public virtual void HideAll()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(false);
        }
    }

}
