/*
 * Handlers for wiping local progress and for setting a cheat flag on the server. When a server
 * instance exists, ResetPr tells it to ignore server saves, logs out of Facebook and shows the
 * Facebook button. It then deletes data.json and settings.xml from the persistent data folder and
 * leaves every other file.
 */
using System;
using System.IO;
using Assets.Scripts.Server;
using UnityEngine;
using UnityEngine.UI;

public class ResetProgress : MonoBehaviour
{
    public Text UUID;
    public Toggle EnableLogs;
    // Use this for initialization
    void Start ()
    {	
    }

    public void ResetPr()
    {
        if(Server.HasInstance)
        {
            Server.Instance.IgnoreServerSave = true;
            FacebookActions.FacebookLogout();
            SceneLoader.Instance.ShowFacebookButton();
        }
        
        DirectoryInfo directoryInfo = new DirectoryInfo(Application.persistentDataPath);
        FileInfo[] files = directoryInfo.GetFiles();
        
        foreach (FileInfo t in files)
        { 
            // File names are matched exactly and case-sensitively.
            if ("data.json".Equals(t.Name) || "settings.xml".Equals(t.Name)) 
            {
                t.Delete();
            }
        }
    }

    public void Cheat()
    {
        if(Server.HasInstance)
        {
            Server.Instance.Cheat = true;
        }
    }
}
