/*
 * Special event asset built from pluggable parts plus lists of start and end conditions. Init,
 * UpdateEvent, EndEvent, Load and Save run the base logic and then forward to every part in list
 * order. StartEvent only registers the event with EmergingHandler. The base start and each part's
 * StartEvent run in Play, which then reports back through PlayFinished. Availability and ending
 * use the condition lists when they are non-empty and otherwise fall back to EventItem's rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cutscene;
using UnityEngine;

[CreateAssetMenu(menuName = "SpecialEvent/SpecialEventItem")]
public class SpecialEventItem : EventItem, IEmerging
{
  public bool uiFromBundle;
  [HideInInspector]
  public List<EventPart> parts = new List<EventPart>();
  [HideInInspector]
  public List<ConditionNode> conditions = new List<ConditionNode>();
  [HideInInspector]
  public List<ConditionNode> conditionsEnd = new List<ConditionNode>();
  public EventReskinDatabase reskinData;
  protected List<ConditionNode> m_Conditions;
  protected List<ConditionNode> m_ConditionsEnd;
  protected UISpecialEventPopup m_Popup;

  /// <summary>
  /// Built on first read as a copy of the serialized conditions list that holds the same node
  /// objects. Changes made to conditions after that first read are not seen.
  /// </summary>
  public List<ConditionNode> Conditions
  {
    get
    {
      if (this.m_Conditions == null)
      {
        this.m_Conditions = new List<ConditionNode>();
        for (int index = 0; index < this.conditions.Count; ++index)
          this.m_Conditions.Add(this.conditions[index]);
      }
      return this.m_Conditions;
    }
  }

  /// <summary>
  /// A one-time lazy copy of conditionsEnd, made the same way as Conditions.
  /// </summary>
  public List<ConditionNode> ConditionsEnd
  {
    get
    {
      if (this.m_ConditionsEnd == null)
      {
        this.m_ConditionsEnd = new List<ConditionNode>();
        for (int index = 0; index < this.conditionsEnd.Count; ++index)
          this.m_ConditionsEnd.Add(this.conditionsEnd[index]);
      }
      return this.m_ConditionsEnd;
    }
  }

  public UISpecialEventPopup Popup => this.m_Popup;

  public int Priority => 500;

  public override void Init()
  {
    base.Init();
    for (int index = 0; index < this.parts.Count; ++index)
      this.parts[index].Init(this);
  }

  public bool HasPart<T>() where T : EventPart
  {
    return this.parts.Find(x => x is T) != null;
  }

  public T GetPart<T>() where T : EventPart
  {
    // The first part of type T in list order is returned. When no part matches, Find returns null
    // and the cast passes that null through.
    return (T) this.parts.Find(x => x is T);
  }

  public T GetPart<T>(Predicate<T> predicate) where T : EventPart
  {
    // A null predicate matches nothing, so the result is null.
    return (T) this.parts.Find(x => x is T && predicate != null && predicate(x as T));
  }

  public List<T> GetParts<T>() where T : EventPart
  {
    List<EventPart> list = this.parts.FindAll(x => x is T);
    return list.Select(x => x as T).ToList();
  }

  public override void StartEvent()
  {
    this.Subscribe();
  }

  public override void UpdateEvent()
  {
    base.UpdateEvent();
    for (int index = 0; index < this.parts.Count; ++index)
      this.parts[index].UpdateEvent();
  }

  public override void EndEvent()
  {
    base.EndEvent();
    for (int index = 0; index < this.parts.Count; ++index)
      this.parts[index].EndEvent();
  }

  public override bool IsAvailable()
  {
    // An event with no start conditions uses EventItem's availability alone. Otherwise it needs
    // IsAvailableByStartDate and every start condition to be met.
    return this.Conditions.Count == 0 ? base.IsAvailable() : this.IsAvailableByStartDate() && this.IsCondition();
  }

  public override void Load(EventData.SEvent sEventData)
  {
    base.Load(sEventData);
    for (int index = 0; index < this.parts.Count; ++index)
      this.parts[index].Load(sEventData);
  }

  public override void Save(EventData.SEvent sEventData)
  {
    base.Save(sEventData);
    for (int index = 0; index < this.parts.Count; ++index)
      this.parts[index].Save(sEventData);
  }

  public override void ShowNotificationItem()
  {
    MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").eventNotificationController.CreateNotification(this);
  }

  public virtual UIEventNotification GetNotificationElementPrefab()
  {
    GameObject source = this.notificationObject.GetSource();
    // The bool cast uses Unity's live-object check, so a missing or destroyed source gives null.
    return (bool) source ? source.GetComponent<UIEventNotification>() : null;
  }

  public override UIPopupWindow GetSpecialEventPopup()
  {
    UISpecialEventPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UISpecialEventPopup>(this.popupName);
    window.Init(this);
    return window;
  }

  public void InitSpecialEventPopup()
  {
    UISpecialEventPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UISpecialEventPopup>(this.popupName);
    window.Init(this);
  }

  public virtual void SendAnalyticsOnOpenPopup()
  {
  }

  public override void ShowPopup()
  {
    this.GetSpecialEventPopup().OpenWindowInQueue();
  }

  public override bool IsEventEnd()
  {
    // The empty check matters: IsConditionsEnd returns true for an empty list, which would end
    // every event that has no end conditions.
    return this.ConditionsEnd.Count == 0 ? base.IsEventEnd() : base.IsEventEnd() || this.IsConditionsEnd();
  }

  public override bool IsConditionsEnd()
  {
    this.ConditionsEnd.ForEach(x => x.Update());
    return this.ConditionsEnd.All(x => x.GetState());
  }

  public virtual bool IsCondition()
  {
    this.Conditions.ForEach(x => x.Update());
    return this.Conditions.All(x => x.GetState());
  }

  public override Assets.Scripts.Cutscene.Node Clone()
  {
    SpecialEventItem clone = base.Clone() as SpecialEventItem;
    // The clone's parts list is cleared and refilled, in the same order, with a Clone of each of
    // this item's parts.
    clone.parts.Clear();
    using (List<EventPart>.Enumerator enumerator = this.parts.GetEnumerator())
    {
      while (enumerator.MoveNext())
        clone.parts.Add(enumerator.Current.Clone() as EventPart);
    }
    return clone;
  }

  public void Subscribe()
  {
    MonoSingleton<EmergingHandler>.Instance.Add(this);
  }

  public virtual void Play()
  {
    // An event that has already started is only reported as finished, so a second Play doesn't
    // start its parts again.
    if (this.IsStarted())
    {
      this.PlayFinished();
    }
    else
    {
      base.StartEvent();
      for (int index = 0; index < this.parts.Count; ++index)
        this.parts[index].StartEvent();
      this.PlayFinished();
    }
  }

  public void PlayFinished()
  {
    MonoSingleton<EmergingHandler>.Instance.OnPlayFinished(this);
  }
}
