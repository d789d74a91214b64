/*
 * Loads every mail from the "mails" settings XML at construction and serves them by name. Each
 * mail element's name attribute keys the dictionary. A repeated name reuses the same Mail and
 * reads it again, which replaces its rewards.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class MailSystem
{
    private Dictionary<string, Mail> _mails = new Dictionary<string, Mail>();

    public MailSystem()
    {
        Init();
    }

    private void Init()
    {
        ReadXml();
    }

    public Mail GetMailById(string id)
    {
        // Unknown ids return null.
        return _mails.ContainsKey(id) ? _mails[id] : null;
    }

    private bool ReadXml()
    {
        var textAsset = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsXMLAsset(null, "mails");

        // Without the asset the dictionary stays empty, so every lookup returns null.
        if (!textAsset)
        {
            Debug.Log("Problem loading XML");
            return false;
        }

        var memoryStream = new MemoryStream(textAsset.bytes);
        var reader = XmlReader.Create(memoryStream);
        reader.MoveToContent();

        while (reader.ReadToFollowing("mail"))
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                var name = reader.GetAttribute("name");

                if (!_mails.ContainsKey(name))
                    _mails.Add(name, new Mail(name));

                _mails[name].ReadXml(reader.ReadSubtree());
            }
        }
        return true;
    }
}
