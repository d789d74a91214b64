/*
 * Gathers the per-feature save blocks into one serializable object and converts it to JSON through
 * Unity's JsonUtility. Every field is created at construction, so a fresh instance holds default
 * blocks rather than nulls. Update and Apply forward to most blocks in a fixed order, so one call
 * refreshes or restores the save state. ABAnalytics reads abData.level from here to decide whether
 * a payment is reported.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveUserData
{
    public ProgressData progressData = new ProgressData();
    public QuestData questData = new QuestData();
    public BuildingData buildingData = new BuildingData();
    public CharacterData characterData = new CharacterData();
    public ParticleData particleData = new ParticleData();
    public AdvertisementData adsData = new AdvertisementData();
    public RequestData requestData = new RequestData();
    public UserData userData = new UserData();
    public IAPData iapData = new IAPData();
    public AdjustData adjustData = new AdjustData();
    public MailData mailData = new MailData();
    public FUEData fueData = new FUEData();
    public ABTestData abData = new ABTestData();
    public ShopData shopData = new ShopData();
    public TrainingData trainingData = new TrainingData();
    public SessionsData SHBlock = new SessionsData();
    public EventData eventData = new EventData();
    public DailyBonusData dailyBonusData = new DailyBonusData();
    public PuzzleData puzzleData = new PuzzleData();
    public BusinessData businessData = new BusinessData();

    /// <summary>
    /// Calls Update on each block except particleData, in the order listed below.
    /// </summary>
    public void Update()
    {
        progressData.Update();
        questData.Update();
        buildingData.Update();
        characterData.Update();
        requestData.Update();
        userData.Update();
        iapData.Update();
        adsData.Update();
        adjustData.Update();
        mailData.Update();
        fueData.Update();
        abData.Update();
        shopData.Update();
        trainingData.Update();
        SHBlock.Update();
        eventData.Update();
        dailyBonusData.Update();
        puzzleData.Update();
        businessData.Update();
    }

    /// <summary>
    /// Visits the same blocks in the same order as Update, and particleData is again left out.
    /// </summary>
    public void Apply()
    {
        progressData.Apply();
        questData.Apply();
        buildingData.Apply();
        characterData.Apply();
        requestData.Apply();
        userData.Apply();
        iapData.Apply();
        adsData.Apply();
        adjustData.Apply();
        mailData.Apply();
        fueData.Apply();
        abData.Apply();
        shopData.Apply();
        trainingData.Apply();
        SHBlock.Update();
        eventData.Apply();
        dailyBonusData.Apply();
        puzzleData.Apply();
        businessData.Apply();
    }

    public override string ToString()
    {
        // JsonUtility writes public serializable fields, so each block appears as a nested object
        // under its field name, such as abData.
        return JsonUtility.ToJson(this);
    }
}
