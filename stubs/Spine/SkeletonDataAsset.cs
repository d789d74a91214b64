// Stand-in for spine-unity's SkeletonDataAsset (namespace Spine.Unity): reads the animation names and
// lengths from the exported skeleton JSON; nothing is drawn.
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

        void Read(JObject root)
        {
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
