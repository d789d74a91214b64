/*
 * Holds one stage of a cutscene or quest: an ordered list of action nodes plus conditions that
 * UpdateConditions turns into a weight. Update runs the nodes mostly one after another. It starts
 * a waiting node only when none is in the Running state, drops completed ones, and calls Stop once
 * the list is empty. A quest-owned stage pauses every character that has an AI in Start and
 * resumes them in Stop. The nested Constants classes collect string keys for action, condition,
 * achievement and particle types.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

namespace Assets.Scripts.Cutscene
{
    public class ActionStage
    {
        public class Constants
        {
            public class ActionConstants
            {
                public const string ANIMATION = "animation";
                public const string CAMERA = "camera";
                public const string GOTO = "goto";
                public const string STOPANIMATIONS = "stopanimations";
                public const string GOTO_CHARACTERS = "gotocharacters";
                public const string GOTO_CHARACTER = "gotocharacter";
                public const string GOTO_POINT = "gotopoint";
                public const string GOTO_RANDOM_POINT = "gotorandompoint";
                public const string GOTO_NAMED_POINT = "gotonamedpoint";
                public const string GOTO_RANDOM_NAMED_POINT = "gotorandomnamedpoint";
                public const string NAVIGATION_ANIMATION = "navigationanimation";
                public const string SHOW_BUBBLE_TEXT = "showbubbletext";
                public const string SHOW_RANDOM_BUBBLE_TEXT = "randomshowbubbletext";
                public const string SHOW_BUBBLE_ICONS = "showbubbleicons";
                public const string SHOW_TEXT = "showtext";
                public const string HIDE_TEXT = "hidetext";
                public const string BUILDING_BUILD = "buildingbuild";
                public const string BUILDING_PROGRESS = "buildingprogress";
                public const string BUILDING_CRAFT_STAGE = "buildingcraftstage";
                public const string BUILDING_CUSTOMIZE = "buildingcustomize";
                public const string BUILDING_FINISH = "buildingfinish";
                public const string BUILDING_SHOP_SKIN = "buildingshopskin";
                public const string PAUSE = "pause";
                public const string PAUSEWHILECHARACTERSMOVE = "pausewhilecharactersmove";
                public const string DIALOGUE_ANIMATION = "dialogueanimation";
                public const string CHANGE_DIALOGUE_SPRITE = "changedialoguesprite";
                public const string CHANGE_DIALOGUE_BACKGROUND = "changedialoguebackground";
                public const string CHANGE_DIALOGUE_ANIMATION = "changedialogueanimation";
                public const string ADD_QUEST = "addquest";
                public const string IDLE_ENABLE = "idleenable";
                public const string SHOW_CUTSCENE = "showcutscene";
                public const string HIDE_CUTSCENE = "hidecutscene";
                public const string ADD_ACTION_STAGE = "addactionstage";
                public const string AUDIO_CLIP = "audioclip";
                public const string SHOW_COMIX = "showcomix"; 
                public const string UNLOCK_SHOP_ITEM = "setshopitemstatus"; 
                public const string UNLOCK_TRAINING_ITEM = "unlocktrainingitem"; 
                public const string UNLOCK_TRAINING_ANIMAL = "unlocktraininganimal"; 
                public const string COMPLETE_TRAINING_ITEM = "completetrainingitem"; 
                public const string BLACK_OUT_SCREEN = "blackoutscreen";
                public const string HIDE_BLACK_OUT_SCREEN = "hideblackoutscreen";
                public const string IDLE_ANIMATIONS = "idleanimations";
                public const string ADD_MAIL = "addmail";
                public const string CAMERA_ZOOM = "camerazoom";
                public const string ADD_CHARACTER = "addcharacter";
                public const string SCALE_CHARACTER = "scalecharacter";
                public const string ADD_PARTICLE = "addParticle";
                public const string ADD_CHARACTER_WTIH_BOX = "addcharacterwithbox";
                public const string ADD_BOX = "addbox";
                public const string REMOVE_CHARACTER = "removecharacter";
                public const string DAILY_REWARD = "dailyreward";
                public const string CHAPTER_REWARD = "chapterreward";
                public const string ADD_QUEST_NOTIFICATION = "addquestnotification";
                public const string UNLOCK_STORY_PHOTO = "unlockstoryphoto";
                public const string UNLOCK_JOURNAL_FRIEND = "unlockjournalfriend";
                public const string UNLOCK_ANIMAL_AREA_JOURNAL = "unlockanimalareajournal";
                public const string SET_USER_STRING = "setuserstring";
                public const string SET_DIRECTION = "setdirection";
                public const string SET_CHARACTER_VISIBLE = "setcharactervisible";
                public const string BOOL_ANIMATION = "boolanimation";
                public const string OPEN_JOURNAL = "openJournal";
                public const string OPEN_POPUP = "openpopup";
                public const string GOTO_AND_REMOVE = "gotoandremove";
                public const string SHOW_FUE = "showfue";
                public const string HIDE_FUE = "hidefue";
                public const string UNLOCK_ACHIVEMENT = "unlockachievement";
                public const string SHOW_MAIL = "showmail";
                public const string CHANGE_ANIMATION_SPEED_BY_CURVE = "changeanimationspeedbycurve";
                public const string SET_ACTIVE_LOCATION_CLOUDS = "setactivelocationclouds"; 
            }

            public class ConditionConstants
            {
                public const string TIME_OF_DAY = "timeofday";
                public const string ABSENCE_TIME = "absencetime";
                public const string WINNINGS_TREAK = "winningstreak";
                public const string LOSINGS_TREAK = "losingstreak";
                public const string BUILDING_CREATED = "buildingcreated";
                public const string CURRENT_CHAPTER = "currentchapter";
                public const string MATCH3LEVEL = "match3level";
                public const string QUEST_COMPLETE = "questcomplete";
                public const string NEXT_QUEST_AVAILABLE = "nextquestavailable";
                public const string BUILDING_HAS_SKIN = "buildinghasskin"; 
                public const string ANIMATOR_BOOL = "animatorbool";
                public const string BUILDING_CURRENT_SKIN = "buildingcurrentskin"; 
            }

            public class AchievementsConstants
            {
                public const string COMPLETE_CHALLENGE = "closechallenge";
            }

            public class ParticlesConstants
            {
                public const string SPAWN_PARTICLE_PLAYED_ONCE = "spawnparticleplayedonce";
            }
        }

        public enum StageType
        {
            Quest,
            Character,
            Final,
        }
        
       
        /// <summary>
        /// Worked through in list order by Update, which removes nodes as they complete; Stop and
        /// ForceFinish clear it.
        /// </summary>
        public List<ActionNode> ActionQueue;
        public List<ConditionNode> Conditions;
        public Assets.Scripts.Quests.Quest ParentQuest;
        public IActionOwner ActionOwner;
        /// <summary>
        /// Start sets IsRunning; Stop sets IsFinished, which ActionManager waits for before
        /// removing the stage.
        /// </summary>
        public bool IsRunning;
        public bool IsFinished;
        public string Name;
        public string xmlName;
        /// <summary>
        /// Only StageType.Quest triggers the character pausing in Start and Stop, and it is also
        /// the default for a new stage.
        /// </summary>
        public StageType Owner;
        /// <summary>
        /// BaseWeight is the configured weight, capped at 10 by UpdateConditions; Weight holds the
        /// result of the last check and is zero when a condition failed.
        /// </summary>
        public int BaseWeight;
        public int Weight;

        public ActionStage()
        {
            ActionQueue = new List<ActionNode>();
            Conditions = new List<ConditionNode>();
            IsRunning = false;
            IsFinished = false;
        }

        /// <summary>
        /// Resets this stage's actions to Waiting first, then copies the list but not the nodes.
        /// Both stages share the same ActionNode objects, so running one changes the state the
        /// other sees. Conditions, weights and xmlName are not copied; the copy starts with an
        /// empty condition list and zero weights.
        /// </summary>
        public ActionStage Duplicate()
        {
            Reset();
            ActionStage outStage = new ActionStage();
            outStage.ActionQueue = new List<ActionNode>(ActionQueue);
            outStage.ParentQuest = ParentQuest;
            outStage.IsRunning = IsRunning;
            outStage.IsFinished = IsFinished;
            outStage.Name = Name;
            outStage.Owner = Owner;
            outStage.ActionOwner = ActionOwner;

            return outStage;
        }

        public ActionStage DuplicateWithConditions()
        {
            // Adds a copy of the condition list, whose nodes are also shared, and both weights.
            ActionStage outStage = Duplicate();
            outStage.Conditions = new List<ConditionNode>(Conditions);
            outStage.BaseWeight = BaseWeight;
            outStage.Weight = Weight;

            return outStage;
        }

        public void Reset()
        {
            // Puts every node back to Waiting so Update will start it again; only the state is
            // touched.
            for(int i = 0; i < ActionQueue.Count; i++)
            {
                ActionQueue[i].CurrentState = ActionNode.State.Waiting;
            }
        }

        public bool Start()
        {
            // An empty stage is not started: it returns false and stays neither running nor
            // finished.
            if(ActionQueue.Count > 0)
            {
                IsRunning = true;
                IsFinished = false;

                if(Owner == StageType.Quest)
                {
                    // Every character with an AI is halted and releases its point, then ignores
                    // waypoints, has its AI paused and its animations reset.
                    var allCharacters = MonoSingleton<GameController>.Instance.GetAllCharacters();
                    foreach (var characters in allCharacters)
                    {

                        if (characters.Value.CharacterAI != null)
                        {
                            characters.Value.MovementController.StopAndUnlockPoint();
                            characters.Value.MovementController.SetIgnoreWaypoints(true);
                            characters.Value.CharacterAI.Pause(true);
                            characters.Value.AnimController.ResetAnimations();
                        }
                    }
                }

                return true;
            }

            return false;
        }

        public bool Stop()
        {
            if(ActionQueue.Count > 0)
            {
                // Running and RunningDetached nodes get a normal Finish; waiting ones are simply
                // dropped when the list is cleared.
                for(int i = 0; i < ActionQueue.Count; i++)
                {
                    if(ActionQueue[i].CurrentState == ActionNode.State.Running || ActionQueue[i].CurrentState == ActionNode.State.RunningDetached)
                    {
                        ActionQueue[i].Finish();
                    }
                }
            }

            ActionQueue.Clear();
            IsRunning = false;
            IsFinished = true;

            if(Owner == StageType.Quest)
            {
                // Undoes the pause from Start: the AI resumes and waypoints are used again, but
                // animations are not restored.
                var allCharacters = MonoSingleton<GameController>.Instance.GetAllCharacters();
                foreach (var characters in allCharacters)
                {
                    if (characters.Value.CharacterAI != null)
                    {
                        characters.Value.CharacterAI.Pause(false);
                        characters.Value.MovementController.SetIgnoreWaypoints(false);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Unlike Stop, ends every node: Running ones through Finish, and all others, waiting ones
        /// included, through ForceFinish. IsRunning, IsFinished and the characters' pause are left
        /// as they are.
        /// </summary>
        public void ForceFinish()
        {
            if(ActionQueue.Count > 0)
            {
                for(int i = 0; i < ActionQueue.Count; i++)
                {
                    if(ActionQueue[i].CurrentState == ActionNode.State.Running)
                    {
                        ActionQueue[i].Finish();
                    }
                    else
                    {
                        ActionQueue[i].ForceFinish();
                    }
                }
            }

            ActionQueue.Clear();
        }

        public bool UpdateConditions()
        {
            // A base weight below 1 fails at once and leaves Weight at its previous value.
            if(BaseWeight < 1)
            {
                return false;
            }

            // A base of 15 becomes 10 here and stays 10.
            if(BaseWeight > 10)
            {
                BaseWeight = 10;
            }

            Weight = BaseWeight;

            // Conditions are checked in order. The first false one zeroes Weight, and the rest are
            // not updated this call. Example: BaseWeight 4 with every condition true gives Weight
            // 4 and returns true.
            for(int i = 0; i < Conditions.Count; i++)
            {
                ConditionNode node = Conditions[i];
                node.Update();

                if(!node.GetState())
                {
                    Weight = 0;

                    return false;
                }
            }

            return true;
        }

        public void Update()
        {
            if(IsRunning == false)
            {
                return;
            }

            bool anyRunning = false;

            // A running stage with no nodes left stops itself, which sets IsFinished for
            // ActionManager to pick up.
            if(ActionQueue.Count == 0)
            {
                Stop();
                return;
            }

            // First pass ticks every node that reports running. Only nodes still in the Running
            // state afterwards block new starts; RunningDetached ones do not.
            for(int i = 0; i < ActionQueue.Count; i++)
            {
                if(ActionQueue[i].isRunning())
                {
                    ActionQueue[i].Update();

                    if(ActionQueue[i].CurrentState == ActionNode.State.Running)
                    {
                        anyRunning = true;
                    }
                }
            }

            // Second pass walks the list in order. Reaching a completed node removes it and ends
            // the tick, and a waiting node is started only if nothing was left in the Running
            // state.
            for(int i = 0; i < ActionQueue.Count; i++)
            {
                if(ActionQueue[i].CurrentState == ActionNode.State.Completed)
                {
                    ActionQueue.RemoveAt(i);

                    return;
                }
                else if(ActionQueue[i].CurrentState == ActionNode.State.Waiting && anyRunning == false)
                {
                    ActionQueue[i].Start();

                    // A node that must be waited for ends the tick after it starts, while a
                    // DoNotWaitForFinish node lets the loop start the next waiting node too.
                    // Example: with A (DoNotWaitForFinish), B and C all waiting and nothing
                    // running, one tick starts A and B. C waits until B is no longer Running.
                    if(ActionQueue.Count > 0 && !ActionQueue[i].DoNotWaitForFinish)
                    {
                        return;
                    }
                }
            }
        }
    }
}
