/*
 * Parses one day's quests from XML: ReadXml moves to the content node, then every following quest
 * element is read from its own subtree and added when Quest.ReadXml returns a quest.
 */
using System.Xml;

namespace Assets.Scripts.Quests
{
    public class Day : BaseQuestPack
    {
        public int Id;
        public Chapter ParentChapter;

        public override void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            ReadQuests(reader);
        }

        public override string GetTextId()
        {
            return Id.ToString();
        }

        public override void ReadQuests(XmlReader reader)
        {
            while (reader.ReadToFollowing("quest"))
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // ReadSubtree limits the quest parser to this element, so the outer loop
                    // resumes after it.
                    Quest quest = Quest.ReadXml(reader.ReadSubtree(), this);
                    if (quest != null)
                        AddQuest(quest);
                }
            }
        }
    }
}
