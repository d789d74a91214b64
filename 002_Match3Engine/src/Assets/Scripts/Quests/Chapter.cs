/*
 * Reads one story chapter from XML and tracks which of its days is current. Days are numbered from
 * 1 in document order, and Update and RunZeroQuests forward to the current day. NextDay moves to
 * the following day; after the last day it asks QuestSystem to switch chapter and records both
 * chapter ids for analytics.
 */
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System;

namespace Assets.Scripts.Quests
{
    public class Chapter
    {
        public string Id;
        public string Title;
        public Dictionary<int, Day> Days;
        public int CurrentDayId;
        public int No;
        public int LocationIndex;

        public Chapter()
        {
            Days = new Dictionary<int, Day>();            
        }

        public static Chapter ReadXml(XmlReader reader)
        {
            Chapter chapter = new Chapter();

            reader.MoveToContent();
            chapter.Id = reader.GetAttribute("id");
            
            // A missing locationindex attribute gives null, which Convert.ToInt32 turns into 0.
            chapter.LocationIndex = Convert.ToInt32(reader.GetAttribute("locationindex"));


            // Ids count only days that were created, so a rejected day leaves no gap: if the
            // second day element is rejected, the third becomes day 2.
            int dayCount = 1;

            while (reader.ReadToFollowing("day"))
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    Day newQuest = BaseQuestPack.Create<Day>(reader.ReadSubtree());
                    if(newQuest != null)
                    {
                        newQuest.Id = dayCount;
                        newQuest.ParentChapter = chapter;
                        chapter.Days.Add(dayCount, newQuest);
                        dayCount++;
                    }
                    
                }
            }

            // Without any day, CurrentDayId stays 0 and GetCurrentDay returns null.
            if (chapter.Days.Count > 0)
            {
                chapter.CurrentDayId = 1;
            }

            return chapter;
        }

        public Day GetCurrentDay()
        {
            if (CurrentDayId == 0)
            {
                return null;
            }

            if (Days.ContainsKey(CurrentDayId))
            {
                return Days[CurrentDayId];
            }

            return null;
        }

        public void RunZeroQuests()
        {
            Day day = GetCurrentDay();

            if (day == null)
            {
                return;
            }

            day.RunZeroQuests();
        }

        public void Update()
        {
            Day day = GetCurrentDay();

            if (day == null)
            {
                return;
            }

            day.Update();
        }

        public void NextDay()
        {
            // Advances within the chapter and runs the new day's zero quests.
            if (Days.ContainsKey(CurrentDayId + 1))
            {
                CurrentDayId++;

                RunZeroQuests();
            }
            else
            {

                // Recorded with the id from before the switch; if NextChapter finds no next
                // chapter, the opened record below carries the same id.
                TrackLocationData restoredData = new TrackLocationData(QuestSystem.Instance.CurrentChaperId, "restored");

                AnalyticsController.Instance.analyticsDataCollector.locationAnalyticsData.restoredLocation = restoredData;

                QuestSystem.Instance.NextChapter();

                TrackLocationData openedData = new TrackLocationData(QuestSystem.Instance.CurrentChaperId, "opened");

                AnalyticsController.Instance.analyticsDataCollector.locationAnalyticsData.openedLocation = openedData;
            }
        }
    }
}
