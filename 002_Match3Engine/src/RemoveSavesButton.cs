/*
 * Button handler that deletes the data.json save in the persistent data folder. Only when that
 * file existed does it reload the active scene, so the game restarts without it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
 
public class RemoveSavesButton: MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
       
    }
     
    // Update is called once per frame
    void Update ()
    {
       
    }

    public void RemoveSaves()
    {
        string path = Application.persistentDataPath + "/data.json";
       
        if (File.Exists(path))
        {
            File.Delete(path);
            Debug.LogError("Saves Deleted on path:"+path);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
