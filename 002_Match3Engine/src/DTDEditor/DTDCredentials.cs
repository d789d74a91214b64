/*
 * Serializable DevToDev credential record whose platform, key and secret map to XML attributes;
 * the parameterless constructor, which XML serialization requires, defaults to Android with empty
 * strings.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace DTDEditor
{
	[Serializable]
    public class DTDCredentials
    {
        [XmlAttribute("platform")]
        public DTDPlatform Platform;

        [XmlAttribute("key")]
        public string Key;

        [XmlAttribute("secret")]
        public string Secret;

        public DTDCredentials()
        {
            Platform = DTDPlatform.Android;
            Key = string.Empty;
            Secret = string.Empty;
        }

        public DTDCredentials(DTDPlatform platform, string key, string secret)
        {
            Platform = platform;
            Key = key;
            Secret = secret;
        }
    }
}
