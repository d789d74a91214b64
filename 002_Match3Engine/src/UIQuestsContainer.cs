/*
 * Keeps one journal element per quest group, keyed by group id, for the regular groups of the
 * current quest pack and the available groups of current event packs. Adding a group that already
 * has an element refreshes it instead of creating another. Removal either animates the element out
 * or destroys it at once. Each element's prefab is chosen by the special event's template name,
 * falling back to the template named "default". A single ad element can also be added, which is
 * tracked only by a flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class UIQuestsContainer : MonoBehaviour
{
	public List<TemplateElement> elementTemplates = new List<TemplateElement>();
	public UIAdsJournalElement adsElementTemplate;
	public PlayType adsType;
	public string adsPlacement;
	[HideInInspector]
	public bool adsElemetnAlreadyExist;

	public RectTransform elementsRoot;
	public UILayoutControl layoutControll;
	
	private UIPool<UIQuestElement> _elementsPool;
	private int _previosQuestsCount;
	
	public Assets.Scripts.Quests.BaseQuestPack QuestPack { get; protected set; }
	public UIQuestJournal ParentJournal { get; protected set; }
	
	protected Dictionary<string, UIQuestElement> _list = new Dictionary<string, UIQuestElement>();
	protected List<Assets.Scripts.Quests.QuestGroup> _availableQuests = new List<Assets.Scripts.Quests.QuestGroup>();
	protected List<Assets.Scripts.Quests.QuestGroup> _availableEventsQuests = new List<Assets.Scripts.Quests.QuestGroup>();
	protected List<Assets.Scripts.Quests.QuestGroup> _completedQuests = new List<Assets.Scripts.Quests.QuestGroup>();

	/// <summary>
	/// Counts only the regular pack groups from the last AddAvalailableQuests call, not the event
	/// groups.
	/// </summary>
	public int avalibleQuestsCount
	{
		get { return _availableQuests.Count(); }
	}
	
	private void Awake()
	{
		var gridLayoutGroup = gameObject.GetComponent<UnityEngine.UI.GridLayoutGroup>();
		gridLayoutGroup.enabled = true;
	}

	public void SetQuestPack(Assets.Scripts.Quests.BaseQuestPack questPack)
	{
		// Switching to a different pack clears the existing elements first; setting the same pack
		// keeps them.
		if (QuestPack != questPack)
		{
			RemoveAllQuests();
		}
		QuestPack = questPack;
	}
	
	public void Init(UIQuestJournal questJournal)
	{
		this.ParentJournal = questJournal;
	}

	public virtual void AddAvalailableQuests(bool needAnimation)
	{
		// The stored lists are replaced, but elements for groups that are no longer returned are
		// not removed here.
		_availableQuests = QuestPack.GetAvailableQuestGroups();
		foreach (var ownedQuest in _availableQuests)
		{
			AddQuestElement(ownedQuest, needAnimation);
		}

		_availableEventsQuests = GetAvailableEventsQuestGroups();
		foreach (var questGroup in _availableEventsQuests)
		{
			AddQuestElement(questGroup, needAnimation);
		}
	}

	public void CheckForAvailableAds()
	{
		var reachability = new InternetReachabilityCheck(1f, 3f, null);

		// The flag limits this to one ad element until RemoveAdsElement clears it; the element is
		// not put into the dictionary.
		if (MonoSingleton<AdvertisementManager>.Instance.IsReadyByType(adsType) && !adsElemetnAlreadyExist && reachability.CheckReachability(false))
		{
			adsElemetnAlreadyExist = true;
			var adsElement = Instantiate(adsElementTemplate.gameObject).GetComponent<UIAdsJournalElement>();
			adsElement.transform.SetParent(elementsRoot, false);
			adsElement.ParentWindow = ParentJournal;
		}
	}

	public void AddBuildingQuests(bool needAnimation)
	{
	}
	
	public void UpdateAllTexts()
	{
		foreach (var item in _list)
		{
			item.Value.UpdateTexts();
		}
	}

	public void RemoveAllQuests()
	{
		// Groups are copied into a list first because RemoveQuestElement removes entries from the
		// dictionary, which cannot change while it is being enumerated.
		var removeItemList = _list
			.Where(o => o.Value.GetQuestGroup() != null)
			.Select(x => x.Value.GetQuestGroup()).ToList();

		foreach (var removeItem in removeItemList)
		{
			RemoveQuestElement(removeItem);
		}
	}

	public void RemoveCompletedQuests()
	{
		var allQuestGroups = MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance.AllQuestGroups;
		// Scans every group in the quest system, not only the displayed ones; groups without an
		// element are ignored by RemoveQuestElement.
		foreach (var questGroup in allQuestGroups)
		{
			if (questGroup.Value.GetAvalailableQuest() == null)
			{
				RemoveQuestElement(questGroup.Value, true);
			}
		}
	}

	public void RemoveAdsElement()
	{
		// Only realigns the layout and clears the flag, so that CheckForAvailableAds may create a
		// new ad element.
		layoutControll.AlignTask();
		adsElemetnAlreadyExist = false;
	}

	public int GetCompletedQuestsCount()
	{
		return QuestPack.GetCompletedQuestGroups().Count;
	}
	
	public void AddNewQuest(Assets.Scripts.Quests.QuestGroup questGroup)
	{
		AddQuestElement(questGroup);
	}
	        
	public UIQuestElement GetFirstQuestElement()
	{
		// Throws when no elements exist; the entry returned follows the dictionary's enumeration
		// order.
		return this._list.First().Value;
	}
	
	public UIQuestElement GetQuestElement(string questId)
	{
		// Throws KeyNotFoundException for an id that has no element.
		return _list[questId];
	}
	
	public void RemoveElement(UIQuestElement questElement)
	{
		RemoveQuestElement(questElement.GetQuestGroup());
	}
	
	
	protected List<Assets.Scripts.Quests.QuestGroup> GetAvailableEventsQuestGroups()
	{
		var questSystem = MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance;
		List<Assets.Scripts.Quests.EventPack> eventPacks = questSystem.GetCurrentEventPacks();
		var questGroups = new List<Assets.Scripts.Quests.QuestGroup>();

		for (int i = 0; i < eventPacks.Count; i++)
		{
			foreach (var item in eventPacks[i].GetAvailableQuestGroups())
			{
				// Only groups that currently hold an available event quest are kept.
				if (item.GetAvalailableEventsQuest() != null)
				{
					questGroups.Add(item);
				}
			}
		}
		return questGroups;
	}

	protected void AddQuestElement(Assets.Scripts.Quests.QuestGroup questGroup, bool needAnimation = false)
	{
        // A group already present is only refreshed, so repeated calls never create duplicate
        // elements.
        if (_list.ContainsKey(questGroup.GroupId) == false)
        {
	        var template = GetTemplate(GetElementTemplateName(questGroup))
		        .template;
	        var questItem = Instantiate(template);
            questItem.transform.SetParent(elementsRoot, false);
            questItem.SetQuestGroup(questGroup);
            questItem.ParentWindow = ParentJournal;

            _list.Add(questGroup.GroupId, questItem);
        }
        else
        {
            _list[questGroup.GroupId].UpdateCurrentQuest();
        }
	}

	private string GetElementTemplateName(Assets.Scripts.Quests.QuestGroup questGroup)
	{
		var specialEvent = default(EventItem);
		var quest = questGroup.GetAvalailableEventsQuest();
		if (quest != null)
		{
			var packId = quest.GetCurrentPack().Id;
			specialEvent = MonoSingleton<AssetBundlesLoader>.Instance
				.GetSpecialEventsSettings()
				.GetItem(packId);
		}
		// Example: a group whose event quest belongs to a pack with a non-empty template name uses
		// that name; a group without an event quest uses "default".
		if (specialEvent != null && !String.IsNullOrEmpty(specialEvent.UIQuestElementTemplate))
		{
			return specialEvent.UIQuestElementTemplate;
		}
		return "default";
	}

	private TemplateElement GetTemplate(string name)
	{
		// A name with no matching entry here, such as one from the event settings, falls back to
		// the "default" template.
		var template = elementTemplates
			.Find(x => x.name.Equals(name));
		if (template == null)
		{
			template = elementTemplates
				.Find(x => x.name.Equals("default"));
		}
		return template;
	}

	public void UpdateQuestsAvailability()
	{
		foreach(var item in _list)
		{
			item.Value.AlreadyStarted = false;
		}
	}

	protected void RemoveQuestElement(Assets.Scripts.Quests.QuestGroup questGroup, bool needAnimation = false)
	{
        if (_list.ContainsKey(questGroup.GroupId))
        {
			var item = _list[questGroup.GroupId];
			// The element is moved to the first sibling position before it is dropped from the
			// dictionary and destroyed.
			item.transform.SetSiblingIndex(0);
			_list.Remove(questGroup.GroupId);
			if(needAnimation)
			{ 
				item.DestroyItem();
			}
			else
			{
				Destroy(item.gameObject);
			}
        }
	}
	
	protected void RemoveQuestElement(Assets.Scripts.Quests.Quest quest, bool needAnimation = false)
	{
        // Works like the group overload but is keyed by the quest's GroupId and does not move the
        // element.
        if (_list.ContainsKey(quest.GroupId))
        {
			var item = _list[quest.GroupId];			
			_list.Remove(quest.GroupId);

			if(needAnimation)
			{ 
				item.DestroyItem();            
			}
			else
			{
				Destroy(item.gameObject);
			}
        }
	}
}
