// Stand-in for spine-unity's SkeletonDataAsset (namespace Spine.Unity): reads the animation names and
// lengths and the skin names from the exported skeleton JSON; nothing is drawn.
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public TextAsset skeletonJSON;
        SkeletonData skeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData == null)
            {
                skeletonData = new SkeletonData();
                if (skeletonJSON != null)
                {
                    Read(JObject.Parse(skeletonJSON.text));
                }
                else if (!quiet)
                {
                    Debug.LogError("Missing skeleton JSON: " + name);
                }
            }
            return skeletonData;
        }

        public void Clear()
        {
            skeletonData = null;
        }

        void Read(JObject root)
        {
            // Skins are an array of named entries in newer exports and an object keyed by name in older ones.
            var skins = root["skins"];
            var skinNames = skins is JArray list ? list.Select(s => (string)s["name"]) : (skins as JObject)?.Properties().Select(p => p.Name);
            foreach (var skinName in skinNames ?? Enumerable.Empty<string>())
            {
                skeletonData.Skins.Add(new Skin(skinName));
            }
            if (root["animations"] is JObject animations)
            {
                foreach (var animation in animations.Properties())
                {
                    // An animation lasts until its last key.
                    float duration = animation.Value.SelectTokens("..time").Select(t => (float)t).DefaultIfEmpty(0f).Max();
                    skeletonData.Animations.Add(new Animation(animation.Name, duration));
                }
            }
        }
    }
}
