/*
 * Grants a random coin amount drawn between limits read from XML attributes, instead of a fixed
 * amount, and reports the current coin balance.
 */
using System.Xml;

public class RandomCoinsReward : CoinsReward
{
    private int _minCoins;
    private int _maxCoins;

    public RandomCoinsReward(int amount) : base(amount)
    {
    }

    public override void ReceiveReward()
    {
        // Unity's integer Random.Range excludes its upper bound, so adding 1 makes maxcoins
        // reachable. For example, mincoins 10 and maxcoins 20 yield 10 to 20.
        int coins = UnityEngine.Random.Range(_minCoins, _maxCoins + 1);
        MonoSingleton<GameController>.Instance.AddRewardCoins(coins);
    }

    public override bool ReadAdditionalParamsFromXml(XmlReader subtree)
    {
        _minCoins = System.Convert.ToInt32(subtree.GetAttribute("mincoins"));
        _maxCoins = System.Convert.ToInt32(subtree.GetAttribute("maxcoins"));

        return base.ReadAdditionalParamsFromXml(subtree);
    }

    public override string GetAnalyticsName()
    {
        return "coins";
    }

    public override void ReceiveReward(RecieveRewardData rewardData)
    {
        // The reward data is not consulted; this draws the same way as the parameterless overload.
        int coins = UnityEngine.Random.Range(_minCoins, _maxCoins + 1);
        MonoSingleton<GameController>.Instance.AddRewardCoins(coins);
    }

    public override int GetBalance()
    {
        return MonoSingleton<GameController>.Instance.GetCoins();
    }
}
