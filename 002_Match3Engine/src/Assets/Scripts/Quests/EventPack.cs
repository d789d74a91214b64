/*
 * Quest pack whose quests are read from XML and offered only while every node in Conditions holds.
 * ReadXml takes the pack id from the root element and hands each quests element's subtree to
 * ReadQuests. ReadQuests builds a Quest from every quest element and skips null results.
 * GetAvailableQuestGroups and TryRunEventPack both re-evaluate the conditions before they expose
 * or run any quests.
 */
using Assets.Scripts.Cutscene;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Assets.Scripts.Quests
{
  public class EventPack : BaseQuestPack
  {
    public List<ConditionNode> Conditions = new List<ConditionNode>();

    public override void ReadXml(XmlReader reader)
    {
      reader.MoveToContent();
      this.Id = reader.GetAttribute("id");
      while (reader.Read())
      {
        if (reader.NodeType == XmlNodeType.Element)
        {
          string name = reader.Name;
          if (name != null)
          {
            switch (name)
            {
              case "quests":
                break;
              default:
                // Other elements are skipped, but the outer Read loop still steps into their
                // children, so nested quests elements are also read.
                continue;
            }
            XmlReader subtreeReader = reader.ReadSubtree();
            this.ReadQuests(subtreeReader);
          }
        }
      }
    }

    public override void ReadQuests(XmlReader reader)
    {
      while (reader.ReadToFollowing("quest"))
      {
        if (reader.NodeType == XmlNodeType.Element)
        {
          Quest quest = Quest.ReadXml(reader.ReadSubtree(), this);
          if (quest != null)
            this.AddQuest(quest);
        }
      }
    }

    public override List<QuestGroup> GetAvailableQuestGroups()
    {
      return this.IsEventPackUnlocked() ? base.GetAvailableQuestGroups() : new List<QuestGroup>(0);
    }

    public bool IsEventPackUnlocked()
    {
      // Each condition recomputes its state in Update before GetState is read. An empty list
      // counts as unlocked, because All is true when there are no items.
      this.Conditions.ForEach(x => x.Update());
      return this.Conditions.All(x => x.GetState());
    }

    public void TryRunEventPack()
    {
      if (!this.IsEventPackUnlocked())
        return;
      this.RunZeroQuests();
    }
  }
}
