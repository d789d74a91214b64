/*
 * An attribute that tags a node class with a group name, plus string constants for those names;
 * the business nodes here use the Timed and Daily constants.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    public class NodeGroupAttribute : Attribute
    {
        public string groupName;

        public NodeGroupAttribute(string name)
        {
            groupName = name;
        }
        
        public class GroupConstants
        {
            /// <summary>
            /// Each constant is a group label for node classes; QUESTS maps to the singular
            /// "Quest".
            /// </summary>
            public const string
                CHARACTER = "Character",
                CUT_SCENE = "CutScene",
                MOVE = "Move",
                BUILDING = "Building",
                FUE = "Fue",
                CAMERA = "Camera",
                OTHER = "Other",
                MATCH3 = "Match3",
                QUESTS = "Quest",
                MAIL = "Mail",
                SHOP = "Shop",
                TRAINING = "Training",
                ACHIEVEMENTS = "Achievements",
                PARTICLES = "Particles",
                ANALYTICS = "Analytics",
                TOOLTIPS = "Tooltips",
                UI = "UI",
                HALLOWEEN = "Halloween",
                EVENTS = "Events",
                TOURNAMENTS = "Tournaments";
        }

        public class BusinessGroupConstants
        {
            /// <summary>
            /// Group labels for business nodes, applied to TimedActionBusinessNode and the daily
            /// business nodes.
            /// </summary>
            public const string TIMED = "Timed",
                DAILY = "Daily";
        }
    }
}
