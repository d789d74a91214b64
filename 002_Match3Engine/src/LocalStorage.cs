using System.Text;
using UnityEngine;
using System;
using System.IO;

public class LocalStorage
{
    public bool isInitialSave = false;
    IOSKeyChainStorage _iosKeyChain = new IOSKeyChainStorage();

    public bool DontEncryptLocalSaves => ResourceManager.GetGeneralSettings().DontEncryptLocalSaves;

    public SaveUserData CachedUserProgress { get; private set; }

    public SaveUserData GetLocalSaves()
    {
        if (CachedUserProgress == null)
        {
            CachedUserProgress = ReadLocalSaves();
        }

        return CachedUserProgress;
    }

    public void ClearSave()
    {
        CachedUserProgress = null;
    }

    //Creates new save
    public SaveUserData GetNewLocalSaves()
    {
        if (CachedUserProgress == null)
        {
            CachedUserProgress = new SaveUserData();
            CachedUserProgress.adjustData.adjustStats.firstEntryTime = DateTimeUtils.GetCurrentTime();
            isInitialSave = true;
        }

        return CachedUserProgress;
    }

    public void SaveUserProgress(SaveUserData userProgress)
    {
        CachedUserProgress = userProgress;
        WriteLocalSaves(CachedUserProgress);
    }

    public void ClearKeyChain()
    {
        _iosKeyChain.RemoveAllData();
    }

    public string GetGameToken()
    {
        string gameToken = null;
        
        gameToken = PlayerPrefs.GetString(Constants.GetKeyGameToken(), null);

        return gameToken;
    }

    public void SaveGameToken(string token)
    {
        PlayerPrefs.SetString(Constants.GetKeyGameToken(), token);
    }

    public string GetGameId()
    {
        string gameId = null;

        gameId = PlayerPrefs.GetString(Constants.GetKeyGameId(), null);

        return gameId;
    }

    public void SaveGameId(string token)
    {
        PlayerPrefs.SetString(Constants.GetKeyGameId(), token);
    }

    public string GetFakeDeviceId()
    {
        string gameToken = null;

        gameToken = PlayerPrefs.GetString(Constants.GetKeyGameFakeDeviceId(), null);

        return gameToken;
    }

    public long GetLastSaveDate()
    {
        string longStr = PlayerPrefs.GetString("PlayerPrefs.LastSaveDate");
        long value;
        return (long.TryParse(longStr, out value)) ? value : -1;
    }

    public void SetLastSaveDate(long value)
    {
        PlayerPrefs.SetString("PlayerPrefs.LastSaveDate", value.ToString());
    }

    public void SetLastSaveDate(string value)
    {
        PlayerPrefs.SetString("PlayerPrefs.LastSaveDate", value.ToString());
    }

    private SaveUserData ReadLocalSaves()
    {
        SaveUserData result = null;

        if (File.Exists(Application.persistentDataPath + "/data.json"))
        {
            string jsonData = Encoding.UTF8.GetString(File.ReadAllBytes(Application.persistentDataPath + "/data.json"));
            
            try
            {
#if (UNITY_ANDROID || UNITY_IOS)
#else
                if (!DontEncryptLocalSaves)
#endif
                {
                    jsonData = EncryptStringSample.StringCipher.Decrypt(jsonData, "LOCAL_SAVES_PASSWORD");
                }

                result = JsonUtility.FromJson<SaveUserData>(jsonData);
            }
            catch (Exception e)
            {
                Debug.LogError($"Cant decrypt saves!");
            }
        }

        if (result != null)
        {
            result.progressData.LastSaveDate = GetLastSaveDate();
        }
        
        return result;
    }

    public void WriteLocalSaves(SaveUserData data)
    {
#if (UNITY_ANDROID || UNITY_IOS)
        var jsonString = JsonUtility.ToJson(data);
#else
        string jsonString;
        if (DontEncryptLocalSaves)
        {
            jsonString = JsonUtility.ToJson(data);
        }
        else
#endif
        {
            jsonString = EncryptStringSample.StringCipher.Encrypt(JsonUtility.ToJson(data), "LOCAL_SAVES_PASSWORD");
        }

        WriteLocalSaves(Encoding.UTF8.GetBytes(jsonString));
    }

    private void WriteLocalSaves(byte[] bytes)
    {
        WriteLocalSaves(bytes, "data.json");
    }

    private void WriteLocalSaves(byte[] bytes, string fileName)
    {
        if (bytes.Length < 1)
        {
            return;
        }

        using (FileStream file = File.Create(Application.persistentDataPath + "/" + fileName))
        {
            file.Write(bytes, 0, bytes.Length);
            file.Flush();
        }
    }
}
