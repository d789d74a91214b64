/// <summary>
/// Serializable record of one purchase, built by CreateDepositDTO and sent to the server for
/// validation.
/// </summary>
[System.Serializable]
public class DepositDTO
{
    public int level;
    public string platform;
    public string receipt;
    public int gold;
    public string iso;
    public float amount;
}
