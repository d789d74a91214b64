/*
 * Mail definitions parsed from XML, each with display keys and a list of rewards. Mail.ReadXml
 * reads the mail element's attributes, then walks its reward elements. It picks a MailRewardBase
 * subclass by the type attribute and keeps only rewards whose own ReadXml succeeds. Coin and
 * booster rewards read their child elements and, when received, pass their values to
 * GameController.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Object = System.Object;

public class Mail
{
    public Mail(string id)
    {
        Id = id;
    }

    public string Id { get; private set; }
    public string PrefabName { get; private set; }
    public string IconName { get; private set; }
    public string UISpriteName { get; private set; }
    public string TitleTextKey { get; private set; }
    public string MailTextKey { get; private set; }
    public string ButtonTextKey { get; private set; }
    public List<MailRewardBase> Rewards { get; private set; }

    /// <summary>
    /// ReadXml must have run first, because Rewards is null until then; rewards are granted in list
    /// order.
    /// </summary>
    public void ReceiveAllRewards()
    {
        Rewards.ForEach(x => x.ReceiveReward());
    }

    /// <summary>
    /// Expects a reader over one mail element. Each call replaces Rewards. On an exception it logs,
    /// returns false and keeps the rewards read so far. Missing attributes leave the matching
    /// property null.
    /// </summary>
    public bool ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        PrefabName = reader.GetAttribute("prefabName");
        IconName = reader.GetAttribute("iconName");
        UISpriteName = reader.GetAttribute("uiSprite");
        TitleTextKey = reader.GetAttribute("titleTextKey");
        MailTextKey = reader.GetAttribute("mailTextKey");
        ButtonTextKey = reader.GetAttribute("buttonTextKey");

        Rewards = new List<MailRewardBase>();

        try
        {
            reader.MoveToContent();
            // MailSystem passes a subtree reader, so this search ends at the close of the current
            // mail.
            while (reader.ReadToFollowing("reward"))
            {
                reader.MoveToContent();
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // The subtree goes to the reward's parser, while the outer reader still sits
                    // on the reward element, so the type attribute is read from it.
                    var subTree = reader.ReadSubtree();
                    var rewardType = reader.GetAttribute("type");
                    MailRewardBase rewardItem = null;

                    switch (rewardType)
                    {
                        case "coins":
                        {
                            rewardItem = new CoinsMailReward();
                            break;
                        }
                        case "booster":
                        {
                            rewardItem = new BoosterMailReward();
                            break;
                        }
                        // Unknown types are logged and skipped, leaving rewardItem null.
                        default:
                        {
                            Debug.LogFormat("Unknown action type: {0}", rewardType); 
                            break;
                        }
                    }

                    if (rewardItem != null && rewardItem.ReadXml(subTree))
                        Rewards.Add(rewardItem);
                }
            }

            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

        return false;
    }
}

/// <summary>
/// Contract for mail rewards: parse from a reward subtree, report the UI prefab name and text, and
/// grant the reward.
/// </summary>
public abstract class MailRewardBase
{
    public abstract void ReceiveReward();

    public abstract string GetUIPrefabName();

    public abstract string GetUIText();

    public abstract bool ReadXml(XmlReader subtree);

}

public class CoinsMailReward : MailRewardBase
{
    public int Coins { get; private set; }

    public override void ReceiveReward()
    {
        GameController.Instance.AddRewardCoins(Coins);
    }

    public override string GetUIPrefabName()
    {
        return "coins";
    }

    public override string GetUIText()
    {
        return Coins.ToString();
    }

    /// <summary>
    /// Reads each child element's text; for example, &lt;coins&gt;50&lt;/coins&gt; sets Coins to
    /// 50, and other element names are ignored. A non-numeric value throws, is logged with the
    /// element name, and returns false, so the mail drops this reward.
    /// </summary>
    public override bool ReadXml(XmlReader subtree)
    {
        var elementName = String.Empty;
        var value = String.Empty;
        try
        {
            subtree.MoveToContent();
            while (subtree.Read())
            {
                if (subtree.NodeType != XmlNodeType.Element)
                    continue;

                elementName = subtree.Name;

                // Steps from the start tag to its text node, so Value holds the element's content.
                subtree.Read();
                value = subtree.Value;

                switch (elementName)
                {
                    case "coins":
                        Coins = Convert.ToInt32(value);
                        break;
                }
            }
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            Debug.LogErrorFormat("{0} {1}", elementName, value);
        }

        return false;
    }
}

public class BoosterMailReward : MailRewardBase
{
    public int Amount { get; private set; }
    public BoosterType Type { get; private set; }

    public override void ReceiveReward()
    {
        GameController.Instance.AddBooster(Type, Amount);
    }

    public override string GetUIPrefabName()
    {
        // The prefab name is the booster enum member's name.
        return Type.ToString();
    }

    public override string GetUIText()
    {
        // Amount 3 shows "3"; an amount of 1 or less shows no number.
        return Amount > 1 ? Amount.ToString() : string.Empty;
    }

    public override bool ReadXml(XmlReader subtree)
    {
        var elementName = String.Empty;
        var value = String.Empty;
        try
        {
            subtree.MoveToContent();
            while (subtree.Read())
            {
                if (subtree.NodeType != XmlNodeType.Element)
                    continue;

                elementName = subtree.Name;

                subtree.Read();
                value = subtree.Value;

                switch (elementName)
                {
                    case "amount":
                        Amount = Convert.ToInt32(value);
                        break;
                    case "type":
                        // Enum.Parse matches BoosterType member names and throws on an unknown
                        // name; the catch below handles it.
                        Type = (BoosterType)Enum.Parse(typeof(BoosterType), value);
                        break;
                }
            }
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            Debug.LogErrorFormat("{0} {1}", elementName, value);
        }

        return false;
    }
}
