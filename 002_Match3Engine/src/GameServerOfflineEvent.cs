/*
 * A snapshot of the player's state (level, keys, coins, lives, four booster counts) tagged with an
 * event type, a time and extra data, meant to be sent to the game server. The constructor fills
 * the snapshot from the GameController and StorageController singletons when the event is created.
 * Under the data contract the enum field is not a member: it travels as the "type" string, whose
 * getter and setter translate between the enum and fixed upper-case names. Status is not a data
 * member either, so it is not written by the contract serializer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
[DataContract]
public class GameServerOfflineEvent
{
	/// <summary>
	/// Not a data member; serialized only through the type property below.
	/// </summary>
	public GameServerOfflineEventType eventType;

	[DataMember(Name = "level")]
	public int level;

	[DataMember(Name = "secondary_level")]
	public int secondary_level;

	[DataMember(Name = "coins")]
	public int coins;

	/// <summary>
	/// Filled from the progress star count, not a separate key counter.
	/// </summary>
	[DataMember(Name = "keys")]
	public int keys;

	/// <summary>
	/// The constructor always sets this to 0.
	/// </summary>
	[DataMember(Name = "materials")]
	public int materials;

	[DataMember(Name = "booster_hammer")]
	public int booster_hammer;

	[DataMember(Name = "booster_two_bombs")]
	public int booster_two_bombs;

	[DataMember(Name = "booster_lightning")]
	public int booster_lightning;

	[DataMember(Name = "booster_dynamite_and_lightning")]
	public int booster_dynamite_and_lightning;

	[DataMember(Name = "lives")]
	public int lives;

	/// <summary>
	/// Time in milliseconds; the constructor uses the current time unless a non-zero custom time is
	/// given.
	/// </summary>
	[DataMember(Name = "time")]
	public long time;

	[DataMember(Name = "online")]
	public bool online;

	/// <summary>
	/// Extra event-specific values; null when the caller passes none.
	/// </summary>
	[DataMember(Name = "rest")]
	public Dictionary<string, object> rest;

	[DataMember(Name = "type")]
	public string type
	{
		get
		{
			// Each enum value maps to one upper-case name, e.g. SetLevel gives "SET_LEVEL"; the
			// setter below holds the reverse table.
			switch (this.eventType)
			{
			case GameServerOfflineEventType.Connect:
				return "CONNECT";
			case GameServerOfflineEventType.Login:
				return "LOGIN";
			case GameServerOfflineEventType.SetLevel:
				return "SET_LEVEL";
			case GameServerOfflineEventType.Disconnect:
				return "DISCONNECT";
			case GameServerOfflineEventType.SendTransaction:
				return "SEND_TRANSACTION";
			case GameServerOfflineEventType.TransactionResult:
				return "TRANSACTION_RESULT";
			case GameServerOfflineEventType.ProgressStart:
				return "PROGRESS_START";
			case GameServerOfflineEventType.ProgressFinish:
				return "PROGRESS_FINISH";
			case GameServerOfflineEventType.ProductMovements:
				return "PRODUCT_MOVEMENTS";
			case GameServerOfflineEventType.UserProfile:
				return "USER_PROFILE";
			case GameServerOfflineEventType.ChangingLinkedServer:
				return "CHANGING_LINKED_SERVER";
			default:
				// Throws for any enum value without a name, which makes serializing such an event
				// fail.
				throw new NotSupportedException("Not supported event type " + this.eventType);
			}
		}
		set
		{
			// Null falls through to the exception below.
			if (value != null)
			{
				Dictionary<string, int> indexByName = new Dictionary<string, int>(10)
				{
					{
						"CONNECT",
						0
					},
					{
						"LOGIN",
						1
					},
					{
						"SET_LEVEL",
						2
					},
					{
						"DISCONNECT",
						3
					},
					{
						"SEND_TRANSACTION",
						4
					},
					{
						"TRANSACTION_RESULT",
						5
					},
					{
						"PROGRESS_START",
						6
					},
					{
						"PROGRESS_FINISH",
						7
					},
					{
						"PRODUCT_MOVEMENTS",
						8
					},
					{
						"USER_PROFILE",
						9
					},
					{
						"CHANGING_LINKED_SERVER",
						10
					}
				};
				int index;
				// The name is looked up to an index, then switched to the enum; e.g.
				// "PROGRESS_FINISH" gives 7 and so ProgressFinish.
				if (indexByName.TryGetValue(value, out index))
				{
					switch (index)
					{
					case 0:
						this.eventType = GameServerOfflineEventType.Connect;
						return;
					case 1:
						this.eventType = GameServerOfflineEventType.Login;
						return;
					case 2:
						this.eventType = GameServerOfflineEventType.SetLevel;
						return;
					case 3:
						this.eventType = GameServerOfflineEventType.Disconnect;
						return;
					case 4:
						this.eventType = GameServerOfflineEventType.SendTransaction;
						return;
					case 5:
						this.eventType = GameServerOfflineEventType.TransactionResult;
						return;
					case 6:
						this.eventType = GameServerOfflineEventType.ProgressStart;
						return;
					case 7:
						this.eventType = GameServerOfflineEventType.ProgressFinish;
						return;
					case 8:
						this.eventType = GameServerOfflineEventType.ProductMovements;
						return;
					case 9:
						this.eventType = GameServerOfflineEventType.UserProfile;
						return;
					case 10:
						this.eventType = GameServerOfflineEventType.ChangingLinkedServer;
						return;
					}
				}
			}
			// Reached for null or any unknown name, so deserializing an unknown type fails.
			throw new NotSupportedException("Not supported event type " + value);
		}
	}

	/// <summary>
	/// Send state used by GameServerOfflineEventsPack to track events in flight.
	/// </summary>
	public GameServerOfflineEventStatus Status
	{
		get;
		set;
	}

	/// <summary>
	/// Parameterless constructor for deserialization; takes no snapshot.
	/// </summary>
	public GameServerOfflineEvent()
	{
	}

	public GameServerOfflineEvent(GameServerOfflineEventType pEventType, bool isOnlineEvent, long customTime = 0L, Dictionary<string, object> pRest = null)
	{
		// Without a GameController instance nothing is set, so every field, including eventType,
		// keeps its default.
		if (MonoSingleton<GameController>.HasInstance)
		{
			this.eventType = pEventType;
			this.level = MonoSingleton<GameController>.Instance.GetMatch3Level();
			this.keys = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Stars;
			this.coins = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Coins;
			this.lives = MonoSingleton<GameController>.Instance.GetLivesAmount<StandardLives>();
			this.materials = 0;
			this.booster_hammer = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetBooster(BoosterType.Hammer);
			this.booster_two_bombs = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetBooster(BoosterType.TwoBombs);
			this.booster_lightning = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetBooster(BoosterType.Lightning);
			this.booster_dynamite_and_lightning = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.GetBooster(BoosterType.DynamiteAndLightning);
			// Zero means "now", so a custom time of exactly 0 cannot be stored.
			this.time = ((customTime != 0L) ? customTime : DateTimeUtils.GetCurrentTimeInMs());
			this.online = isOnlineEvent;
			this.rest = pRest;
		}
	}
}
