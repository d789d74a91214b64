/*
 * Turns a level's FieldData into a live board and answers queries on it. CreateField clears the
 * old board, then runs the Generate steps in a fixed order. Each step reads cells through
 * GetCellData, records the cell's value in the Field arrays and parents new scene items to their
 * slot. The chip factories build chips from content items by key and seat them in slots through
 * PlaceChip. The type cache holds registered board items per class, and main points at the last
 * instance awake.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Abilities;
using Match3Engine.Abilities.Extension;
using Match3Level;
using UnityEngine;

namespace Match3Engine
{
	/// <summary>
	/// Builds the board of a level from its FieldData and keeps the scene side of it: slots,
	/// generators, chips and a per-type cache of board items. Line 0 of the level data is the top
	/// row, while y grows upward.
	/// </summary>
	public class FieldAssistant : MonoBehaviour
	{
		#region Fields

		/// <summary>
		/// Static handle that the width and height accessors read. Awake sets it, so the instance
		/// that woke last is the one used.
		/// </summary>
		public static FieldAssistant main;

		/// <summary>
		/// The size of the current board, 0 when there is none.
		/// </summary>
		public static int width
		{
			get { return main && main.field != null ? main.field.width : 0; }
		}

		public static int height
		{
			get { return main && main.field != null ? main.field.height : 0; }
		}

		public Field field;
		public FieldData fieldData;

		/// <summary>
		/// Keyed by grid position through Vector2EqualityComparer. Only cells that exist get an
		/// entry, so a missing key means no slot there.
		/// </summary>
		public Dictionary<Vector2, Slot> slots = new Dictionary<Vector2, Slot>(new Vector2EqualityComparer());
		/// <summary>
		/// Same slots as the map, in creation order: x outer, y inner.
		/// </summary>
		public List<Slot> allSlots = new List<Slot>();
		/// <summary>
		/// Only slots that carry a SlotForChip component; RemoveStartMatches walks this list.
		/// </summary>
		public List<SlotForChip> allSlotsForChip = new List<SlotForChip>();
		public List<SlotGenerator> allSlotGenerators = new List<SlotGenerator>();
		public List<Ground> allGrounds = new List<Ground>();
		public List<Chip> allChips = new List<Chip>();

		public GameObject slotFolder;
		/// <summary>
		/// Distance between neighbouring slot centres in world units.
		/// </summary>
		public float slotOffset = 0.7f;

		/// <summary>
		/// One list per concrete type. Lists may still hold destroyed items, which the readers
		/// filter out.
		/// </summary>
		private readonly Dictionary<Type, List<MonoBehaviour>> _cache = new Dictionary<Type, List<MonoBehaviour>>();

		#endregion

		#region Engine

		protected virtual void Awake()
		{
			main = this;
		}

		#endregion

		#region Field

		/// <summary>
		/// Replaces the current board with the one the level data describes.
		/// </summary>
		public void CreateField(Field newField, FieldData data)
		{
			RemoveFieldImmediate();
			if (SessionAssistant.HasInstance)
				SessionAssistant.Instance.ResetMainProperties();

			field = newField;
			fieldData = data;

			// Order matters. Every later step finds its slot through GetSlot, so slots come first.
			// Ground is placed before chips, so a ground cell already holds a chip when
			// GenerateChips checks. Fruit boxes are placed before GenerateBlocks, which then skips
			// their slots.
			GenerateSlots();
			GenerateWalls();
			GenerateTransporters();
			GenerateJelly();
			GenerateCollectors();
			GenerateChipBoxes();
			GeneratePortals();
			GenerateGround();
			GenerateChips();
			GenerateHoney();
			GenerateBlocks();
		}

		public void RemoveField()
		{
			// Destroy takes effect at the end of the frame, so the old slot objects still exist
			// this frame while the lists are already empty.
			if (slotFolder)
				Destroy(slotFolder);
			ClearLists();
		}

		/// <summary>
		/// Destroys the board at once, so the destroyed items give back their session counters
		/// before anything new is built.
		/// </summary>
		public void RemoveFieldImmediate()
		{
			if (slotFolder)
				DestroyImmediate(slotFolder);
			ClearLists();
		}

		/// <summary>
		/// Leaves field, fieldData and the type cache untouched.
		/// </summary>
		private void ClearLists()
		{
			slotFolder = null;
			slots.Clear();
			allSlots.Clear();
			allSlotsForChip.Clear();
			allSlotGenerators.Clear();
			allGrounds.Clear();
			allChips.Clear();
		}

		protected CellData GetCellData(int x, int y)
		{
			return fieldData.GetCell(x, field.height - y - 1);
		}

		protected Vector3 GetSlotPosition(int x, int y)
		{
			// Slots are slotOffset apart and centred on zero. Width 9 with 0.7 puts x = 0 at -2.8,
			// x = 4 at 0 and x = 8 at 2.8.
			return new Vector3(-slotOffset * (0.5f * (field.width - 1) - x), -slotOffset * (0.5f * (field.height - 1) - y), 0f);
		}

		public virtual void GenerateSlots()
		{
			slotFolder = new GameObject("Slots");
			slotFolder.transform.SetParent(transform, false);

			slots.Clear();
			allSlots.Clear();
			allSlotsForChip.Clear();

			for (int x = 0; x < field.width; x++)
			{
				for (int y = 0; y < field.height; y++)
				{
					var cell = GetCellData(x, y);
					// Existence is recorded for every cell, including the ones that get no slot.
					field.slots[x, y] = cell.exists;
					if (!cell.exists)
						continue;

					var slot = ContentAssistant.main.GetItem<Slot>("SlotEmpty", GetSlotPosition(x, y));
					slot.name = "Slot_" + x + "x" + y;
					slot.transform.SetParent(slotFolder.transform, true);
					slot.x = x;
					slot.y = y;
					slots.Add(new Vector2(x, y), slot);
					allSlots.Add(slot);

					var slotForChip = slot.GetComponent<SlotForChip>();
					if (slotForChip)
						allSlotsForChip.Add(slotForChip);

					if (cell.birth)
					{
						var generator = slot.gameObject.AddComponent<SlotGenerator>();
						// A birth cell below the top row keeps its generator.
						generator.auto = y != field.height - 1;
						generator.sharedBornId = cell.sharedChipPointId;
					}
				}
			}

			// Runs only after every slot is created and in the map, so each Initialize sees the
			// full board.
			foreach (var slot in allSlots)
				slot.Initialize();
		}

		/// <summary>
		/// A right border is a wall to the next cell on the right, an upper border one to the cell
		/// above; left and lower borders are the same walls seen from the other cell.
		/// </summary>
		public virtual void GenerateWalls()
		{
			for (int x = 0; x < field.width; x++)
			{
				for (int y = 0; y < field.height; y++)
				{
					var cell = GetCellData(x, y);
					// A border on this cell's right or on the next cell's left gives one vertical
					// wall at (x, y), and both together still give one. A right border on the last
					// column needs no neighbour and still makes a wall.
					if (cell.borderRight || (x + 1 < field.width && GetCellData(x + 1, y).borderLeft))
						AddWall(x, y, false);
					if (cell.borderUpper || (y + 1 < field.height && GetCellData(x, y + 1).borderDown))
						AddWall(x, y, true);
				}
			}
		}

		private void AddWall(int x, int y, bool horizontal)
		{
			if (horizontal)
			{
				// The flag is set before the slot check, so a border on a missing cell is recorded
				// in the Field even though no wall object is made. A wall already flagged is never
				// built twice.
				if (field.wallsH[x, y])
					return;
				field.wallsH[x, y] = true;
			}
			else
			{
				if (field.wallsV[x, y])
					return;
				field.wallsV[x, y] = true;
			}

			Slot slot = GetSlot(x, y);
			if (!slot)
				return;
			string key = horizontal ? "WallH" : "WallV";
			var wall = ContentAssistant.main.HasItem(key) ? ContentAssistant.main.GetItem<Wall>(key) : null;
			// Without a content item for the key, a bare Wall on a new object is used instead.
			if (!wall)
				wall = new GameObject("Wall").AddComponent<Wall>();
			wall.transform.SetParent(slot.transform, false);
			wall.h = horizontal;
			wall.x = x;
			wall.y = y;
			wall.Initialize();
		}

		/// <summary>
		/// Each conveyor line is the cells of one streamNum in streamLen order; the first cell
		/// drives the line.
		/// </summary>
		public virtual void GenerateTransporters()
		{
			// Conveyor cells grouped by streamNum, each paired with its streamLenght for ordering.
			var lines = new Dictionary<int, List<KeyValuePair<int, Transporter>>>();
			for (int x = 0; x < field.width; x++)
			{
				for (int y = 0; y < field.height; y++)
				{
					var cell = GetCellData(x, y);
					Slot slot = GetSlot(x, y);
					if (cell.streamNum <= 0 || !slot)
						continue;
					// Recorded in the Field before the item lookup, so the array keeps the
					// conveyor even when no object can be made.
					field.transporters[x, y] = cell.streamNum;
					var transporter = ContentAssistant.main.GetItem<Transporter>("Transporter", slot.transform.position);
					if (!transporter)
						continue;
					transporter.transform.SetParent(slot.transform, true);
					transporter.TransportId = cell.streamNum;
					transporter.slot = slot;
					slot.SetTransporter(transporter);
					if (!lines.ContainsKey(cell.streamNum))
						lines.Add(cell.streamNum, new List<KeyValuePair<int, Transporter>>());
					lines[cell.streamNum].Add(new KeyValuePair<int, Transporter>(cell.streamLenght, transporter));
				}
			}

			foreach (var line in lines.Values)
			{
				// List.Sort is not stable, so two cells with the same streamLenght have no fixed
				// order.
				line.Sort((a, b) => a.Key.CompareTo(b.Key));
				for (int i = 0; i < line.Count; i++)
				{
					var t = line[i].Value;
					t.Main = i == 0;
					// The links wrap into a ring: A, B, C give A.Next = B, C.Next = A and A.Prev =
					// C. A one-cell line links to itself.
					t.Next = line[(i + 1) % line.Count].Value;
					t.Prev = line[(i + line.Count - 1) % line.Count].Value;
				}
				// Initialize runs only after every link of the line is set.
				foreach (var item in line)
					item.Value.Initialize();
			}
		}

		public virtual void GenerateJelly()
		{
			ForEachCell((x, y, cell, slot) =>
			{
				if (cell.leaf <= 0)
					return;
				// As with conveyors, the layer count reaches the Field even when no Jelly item
				// exists.
				field.jellies[x, y] = cell.leaf;
				GameObject item = ContentAssistant.main.GetItem("Jelly");
				if (!item)
					return;
				item.transform.position = slot.transform.position;
				item.name = "Jelly_" + x + "x" + y;
				item.transform.SetParent(slot.transform, true);
				Jelly jelly = item.GetComponent<Jelly>();
				jelly.level = cell.leaf;
				jelly.slot = slot;
				slot.SetJelly(jelly);
				jelly.Initialize();
			});
		}

		public virtual void GenerateCollectors()
		{
			ForEachCell((x, y, cell, slot) =>
			{
				if (!cell.collector)
					return;
				field.collectors[x, y] = 1;
				var collector = ContentAssistant.main.GetItem<Collector>("Collector");
				if (!collector)
					return;
				collector.transform.SetParent(slot.transform, false);
				collector.slot = slot;
				slot.SetCollector(collector);
				collector.Initialize();
			});
		}

		/// <summary>
		/// A fruit box (flowerbed) of the cell's fruit colour, standing on the slot as a block.
		/// </summary>
		public virtual void GenerateChipBoxes()
		{
			ForEachCell((x, y, cell, slot) =>
			{
				if (!cell.isFruitBox)
					return;
				// Fruit 3 asks for "ChipBox03". The id is held to at least 0 and the level to at
				// least 1, and that level is what the Field's blocks array records.
				GameObject item = ContentAssistant.main.GetItem("ChipBox0" + cell.fruit);
				if (!item)
					return;
				item.transform.position = slot.transform.position;
				item.name = "ChipBox0" + cell.fruit + "_" + x + "x" + y;
				item.transform.SetParent(slot.transform, true);
				ChipBox box = item.GetComponent<ChipBox>();
				box.id = Mathf.Max(0, cell.fruit);
				box.slot = slot;
				box.level = Mathf.Max(1, cell.boxLevel);
				field.blocks[x, y] = box.level;
				// Set as the slot's block, so GenerateBlocks skips this slot; GenerateChips skips
				// fruit-box cells through the cell flag.
				slot.SetBlock(box);
				box.Initialize();
			});
		}

		/// <summary>
		/// rabbitHole pairs portals: a negative value is the entrance, the same positive value its
		/// exit.
		/// </summary>
		public virtual void GeneratePortals()
		{
			var portals = new List<Portal>();
			ForEachCell((x, y, cell, slot) =>
			{
				if (cell.rabbitHole == 0)
					return;
				field.portals[x, y] = cell.rabbitHole;
				var portal = ContentAssistant.main.GetItem<Portal>("Portal", slot.transform.position);
				if (!portal)
					return;
				portal.transform.SetParent(slot.transform, true);
				portal.id = cell.rabbitHole;
				portal.slot = slot;
				slot.SetPortal(portal);
				portals.Add(portal);
			});

			// Pairing runs after all portals exist. A -2 portal finds a 2 and the 2 finds the -2,
			// so both ends are linked. A portal without a partner gets null, and when several
			// portals share an id the first found is used.
			foreach (var portal in portals)
				portal.Connected = portals.Find(p => p.id == -portal.id);
			// Initialize comes after pairing, so every portal's partner is already set.
			foreach (var portal in portals)
				portal.Initialize();
		}

		public virtual void GenerateGround()
		{
			ForEachCell((x, y, cell, slot) =>
			{
				// Ground with a bomb is left to GenerateChips, which makes the bomb and wraps it
				// in soil.
				if (string.IsNullOrEmpty(cell.oldMud) || cell.oldMud == "GROUND_WITH_BOMB")
					return;
				GameObject item = ContentAssistant.main.GetItem("Ground");
				if (!item)
					return;
				item.name = "Ground";
				item.transform.position = slot.transform.position;
				// The ground's Chip occupies the slot, so GenerateChips, which runs later, skips
				// this cell.
				slot.SetChip(item.GetComponent<Chip>());
				Ground ground = item.GetComponent<Ground>();
				// A name like "GROUND_WITH_STONES_AND_DIAMONDS" gives lock power 1 and one jewel.
				ground.LockPower = CountWord(cell.oldMud, "STONES");
				ground.SetJewels(CountWord(cell.oldMud, "DIAMONDS"));
				allGrounds.Add(ground);
			});

			// Every ground is initialized only after all of them are placed.
			foreach (Ground ground in allGrounds)
				ground.Initialize();
		}

		/// <summary>
		/// "GROUND_WITH_DOUBLE_STONES" gives 2 for "STONES", "GROUND_WITH_DIAMONDS" 1 for
		/// "DIAMONDS", a name without the word 0.
		/// </summary>
		private static int CountWord(string name, string word)
		{
			// Plain, case-sensitive substring tests, so the word anywhere in the name counts.
			if (name.Contains("DOUBLE_" + word))
				return 2;
			return name.Contains(word) ? 1 : 0;
		}

		/// <summary>
		/// fruit -1 is a random colour; ids 21-24 are bombs, 25 a rainbow, 6 an acorn, 7 juice.
		/// Empty boxes and conveyor cells marked as such get no chip.
		/// </summary>
		public virtual void GenerateChips()
		{
			ForEachCell((x, y, cell, slot) =>
			{
				// A slot already holding ground, or a fruit-box cell, gets no chip.
				if (slot.GetChip() || cell.isFruitBox)
					return;
				// A box cell gets a chip only when oldBlockFull names some content other than
				// BOX_EMPTY. That chip then sits under the block that GenerateBlocks adds later.
				if (cell.boxLevel > 0 && (string.IsNullOrEmpty(cell.oldBlockFull) || cell.oldBlockFull == "BOX_EMPTY"))
					return;

				Vector3 pos = slot.transform.position;
				Chip chip;
				int fruit = cell.fruit;
				// fruit picks the kind. A value from Bomb_R0 through Bomb_R3 gives a bomb of
				// radius fruit - Bomb_R0, so Bomb_R0 + 2 gives radius 2. Any other negative value
				// gives a chip chosen by ChipSet.
				if (cell.oldMud == "GROUND_WITH_BOMB")
				{
					// bombPower 0 or 1 gives radius 0, 3 gives radius 2, and anything from 4 up is
					// held at 3. AddPowerup puts the bomb on this slot.
					chip = AddPowerup(x, y, Mathf.Clamp(cell.bombPower - 1, 0, 3));
					var soil = ContentAssistant.main.GetItem<Shell>("Soil");
					// The soil shell is added only when both the bomb and the Soil item exist.
					if (chip && soil)
					{
						soil.SetPower(1);
						chip.SetShell(soil);
					}
				}
				else if (fruit >= (int)Constants.ChipType.Bomb_R0 && fruit <= (int)Constants.ChipType.Bomb_R3)
					chip = GetNewBombByRadius(x, y, pos, fruit - (int)Constants.ChipType.Bomb_R0);
				else if (fruit == (int)Constants.ChipType.Rainbow)
					chip = GetNewRainbow(x, y, pos, false);
				else if (fruit == (int)BasicType.Nut)
					chip = GetNewAcorn(x, y, pos, 0, 0, false, cell.fruitLevel);
				else if (fruit == (int)BasicType.Juice)
					chip = GetNewJuice(x, y, pos, 0);
				else if (fruit < 0)
					chip = GetNewRandomChip(x, y, pos);
				else
					chip = GetNewSimpleChip(x, y, pos, fruit);

				if (!chip)
					return;

				var cap = chip.GetComponent<Cap>();
				// Free moves apply only to chips with a Cap component; Initialize is called after
				// the count is set.
				if (cap && cell.countFreeMoves > 0)
				{
					cap.MovesCount = cell.countFreeMoves;
					cap.Initialize();
				}

				// Ice and locks become chip abilities of the given strength. The lock count
				// reaches the Field even when no LockAbility item exists.
				if (cell.ice > 0)
				{
					var ice = ContentAssistant.main.GetItem<IceAbility>("IceAbility");
					if (ice)
					{
						ice.Initialize(cell.ice);
						chip.AddAbility(ice);
					}
				}
				if (cell.locks > 0)
				{
					field.lockchip[x, y] = cell.locks;
					var lockAbility = ContentAssistant.main.GetItem<LockAbility>("LockAbility");
					if (lockAbility)
					{
						lockAbility.Initialize(cell.locks);
						chip.AddAbility(lockAbility);
					}
				}
			});
			// Runs after every chip is placed, so the match checks see the whole board.
			RemoveStartMatches();
		}

		/// <summary>
		/// Random chips are re-rolled where they would make a line of three at the start.
		/// </summary>
		private void RemoveStartMatches()
		{
			// At most 20 passes. Only cells with a negative fruit that hold a Berry are re-rolled,
			// and fixed chips are never touched. A new colour can itself make a line, so passes
			// repeat until one changes nothing; after the 20th pass a line may remain.
			for (int attempt = 0; attempt < 20; attempt++)
			{
				bool changed = false;
				foreach (var slotForChip in allSlotsForChip)
				{
					var cell = GetCellData(slotForChip.slot.x, slotForChip.slot.y);
					if (cell.fruit >= 0 || !slotForChip.chip || slotForChip.chip.chipType != "Berry")
						continue;
					if (slotForChip.MatchAnaliz() == null)
						continue;
					var chip = slotForChip.chip;
					// Destroyed at once rather than at frame end, so the old chip is gone before
					// the next match check in this loop.
					chip.ParentRemove();
					DestroyImmediate(chip.gameObject);
					GetNewSimpleChip(slotForChip.slot.x, slotForChip.slot.y, slotForChip.transform.position, ChipSet.GetRandomSimpleChipId());
					changed = true;
				}
				if (!changed)
					return;
			}
		}

		public virtual void GenerateHoney()
		{
			ForEachCell((x, y, cell, slot) =>
			{
				if (cell.yogurt <= 0)
					return;
				var honey = ContentAssistant.main.GetItem<HoneyAbility>("HoneyAbility");
				if (!honey)
					return;
				honey.Initialize();
				// Honey goes on the slot, not on the chip.
				slot.AddAbility(honey);
			});
			// Neighbour updates wait until every honey is placed, so each honey slot sees all the
			// others.
			foreach (var slot in allSlots)
			{
				if (slot.GetAbility<HoneyAbility>())
					slot.UpdateNearHoney();
			}
		}

		/// <summary>
		/// Boxes of boxLevel layers, or stones where the cell has a rock.
		/// </summary>
		public virtual void GenerateBlocks()
		{
			ForEachCell((x, y, cell, slot) =>
			{
				// Skipped so that a slot given a fruit box earlier is not covered by a second
				// block.
				if (cell.isFruitBox || slot.GetBlock())
					return;
				// Any rock text counts as stone. A stone with boxLevel 0 still gets level 1, both
				// in the block and in the Field.
				bool stone = cell.rock || !string.IsNullOrEmpty(cell.oldRock);
				if (cell.boxLevel <= 0 && !stone)
					return;
				string key = stone ? "Stone" : "Block";
				GameObject item = ContentAssistant.main.GetItem(key);
				if (!item)
					return;
				int level = Mathf.Max(1, cell.boxLevel);
				field.blocks[x, y] = level;
				item.transform.position = slot.transform.position;
				item.name = key + "_" + x + "x" + y;
				item.transform.SetParent(slot.transform, true);
				Block block = item.GetComponent<Block>();
				block.level = level;
				block.color = cell.colorBlock;
				block.slot = slot;
				slot.SetBlock(block);
				block.Initialize();
			});
		}

		/// <summary>
		/// Calls the action only for positions that have a live slot, x outer and y inner from the
		/// bottom row up.
		/// </summary>
		private void ForEachCell(Action<int, int, CellData, Slot> action)
		{
			for (int x = 0; x < field.width; x++)
			{
				for (int y = 0; y < field.height; y++)
				{
					Slot slot = GetSlot(x, y);
					if (slot)
						action(x, y, GetCellData(x, y), slot);
				}
			}
		}

		#endregion

		#region Slots

		public Slot GetSlot(int x, int y)
		{
			Slot slot;
			// A destroyed slot still in the map reads as null, like a position off the board.
			if (slots.TryGetValue(new Vector2(x, y), out slot) && slot)
				return slot;
			return null;
		}

		public Slot GetNearSlot(int x, int y, Side side)
		{
			// The side's offset is added to x and y; a neighbour off the board or missing gives
			// null.
			int[] offset = Utils.SideOffset(side);
			return GetSlot(x + offset[0], y + offset[1]);
		}

		public void GetSlots(Predicate<Slot> condition, ref List<Slot> result)
		{
			// A null list is replaced with a new one, which the caller gets back through ref. An
			// existing list is emptied first, so its earlier contents are lost.
			if (result == null)
				result = new List<Slot>();
			result.Clear();
			foreach (var slot in allSlots)
			{
				if (slot && condition(slot))
					result.Add(slot);
			}
		}

		/// <summary>
		/// Adds the matching slots the list does not hold yet.
		/// </summary>
		public void GetSlotsUnicOnly(Predicate<Slot> condition, ref List<Slot> result)
		{
			if (result == null)
				result = new List<Slot>();
			// Unlike GetSlots, the list is not cleared. Contains makes each check linear in the
			// list length.
			foreach (var slot in allSlots)
			{
				if (slot && condition(slot) && !result.Contains(slot))
					result.Add(slot);
			}
		}

		/// <summary>
		/// A random slot whose chip may be replaced. With a condition the condition picks the
		/// candidates instead of the default replace rules; strict adds the second condition, and
		/// candidates limits the search to those slots.
		/// </summary>
		public Slot GetRandomSlotToReplaceChip(bool simple = true, Predicate<Slot> condition = null, bool withoutTransporters = false,
			bool strict = false, Predicate<Slot> strictCondition = null, List<Slot> candidates = null)
		{
			var session = SessionAssistant.Instance;
			var result = new List<Slot>();
			foreach (var slot in candidates ?? allSlots)
			{
				if (!slot)
					continue;
				bool fits;
				if (condition != null)
				{
					// With a caller condition, the slot must not be locked and must pass the
					// condition. When simple is set, it must also be empty or hold a Berry.
					fits = !session.IsSlotLocked(slot, withoutTransporters) && condition(slot)
						&& (!simple || !slot.GetChip() || slot.GetChip().chipType == "Berry");
				}
				else
				{
					// Default rules: whatever the session's CanReplaceChip allows, minus chips
					// that are already powerups.
					fits = session.CanReplaceChip(slot, simple, withoutTransporters) && slot.GetChip().powerup == Chip.PowerupType.None;
				}
				// strictCondition applies only together with strict; either one alone changes
				// nothing.
				if (fits && strict && strictCondition != null)
					fits = strictCondition(slot);
				if (fits)
					result.Add(slot);
			}
			// Picks uniformly among the fitting slots, since Random.Range with ints excludes the
			// upper bound; null when none fit.
			return result.Count > 0 ? result[UnityEngine.Random.Range(0, result.Count)] : null;
		}

		public int GetTransporters(int x, int y)
		{
			// 0 outside the board or without a field; otherwise the streamNum the cell had.
			if (field == null || x < 0 || y < 0 || x >= field.width || y >= field.height)
				return 0;
			return field.transporters[x, y];
		}

		public Chip[] GetChipsByGoalId(int id)
		{
			// Destroyed entries in allChips are skipped.
			return allChips.FindAll(c => c && c.id == id).ToArray();
		}

		public List<Slot> GetCollectibleItemBornSlotsWithId(int id)
		{
			var result = new List<Slot>();
			ForEachCell((x, y, cell, slot) =>
			{
				// A shell born point matches on id alone, while a collectible point also needs its
				// flag.
				if ((cell.collectibleBornPoint && cell.collectiblePointId == id) || cell.ShellBornPointId == id)
					result.Add(slot);
			});
			return result;
		}

		#endregion

		#region Cache

		public void CacheItem(MonoBehaviour item)
		{
			// Keyed by the exact runtime type, so an item is found only under its own class, not
			// under a base class.
			ForceCachedItemsList(item.GetType()).Add(item);
		}

		public void RemoveCachedItem(MonoBehaviour item)
		{
			List<MonoBehaviour> list;
			// Removing an item that was never cached does nothing.
			if (_cache.TryGetValue(item.GetType(), out list))
				list.Remove(item);
		}

		public List<MonoBehaviour> GetCachedItems(Type type)
		{
			List<MonoBehaviour> list;
			if (_cache.TryGetValue(type, out list))
				return list.FindAll(item => item);
			return new List<MonoBehaviour>();
		}

		public bool HasCachedItems(Type type)
		{
			List<MonoBehaviour> list;
			// True only when at least one cached item of the type is still alive.
			return _cache.TryGetValue(type, out list) && list.Exists(item => item);
		}

		/// <summary>
		/// The live list of the type, created when missing, so the caller sees later changes.
		/// </summary>
		public List<MonoBehaviour> ForceCachedItemsList(Type type)
		{
			List<MonoBehaviour> list;
			if (!_cache.TryGetValue(type, out list))
			{
				list = new List<MonoBehaviour>();
				_cache.Add(type, list);
			}
			return list;
		}

		#endregion

		#region Chips

		private void PlayAppearEffect(Vector3 position)
		{
			// Needs both a session and the "Bomb_Appear" item; otherwise no effect plays.
			if (SessionAssistant.HasInstance && ContentAssistant.main.HasItem("Bomb_Appear"))
				SessionAssistant.Instance.CreateEffect(position);
		}

		private T PlaceChip<T>(T chip, int x, int y, bool free = false) where T : Chip
		{
			if (!chip)
				return null;
			// free skips the slot, and the chip is only parented to the slot folder; chips at a
			// position with no slot end up there too.
			Slot slot = free ? null : GetSlot(x, y);
			if (slot)
			{
				var old = slot.GetChip();
				// A different chip already in the slot is hidden, not destroyed, before the new
				// one is set.
				if (old && old != chip)
					old.HideChip();
				slot.SetChip(chip);
			}
			else if (slotFolder)
			{
				chip.transform.SetParent(slotFolder.transform, true);
			}
			return chip;
		}

		/// <summary>
		/// A chip of a colour the chip set picks; the set also spawns acorns, juice and step bombs.
		/// </summary>
		public Chip GetNewRandomChip(int x, int y, Vector3 position)
		{
			int id = ChipSet.GetRandomChipId();
			// ChipSet may also return the nut, juice or a shared id. SharedTypeOffset + 2 gives a
			// step bomb of colour 2.
			if (id == (int)BasicType.Nut)
				return GetNewAcorn(x, y, position, 0, 0);
			if (id == (int)BasicType.Juice)
				return GetNewJuice(x, y, position, 0);
			if (id >= Constants.SharedTypeOffset)
				return GetNewStepBomb(x, y, position, id - Constants.SharedTypeOffset);
			return GetNewSimpleChip(x, y, position, id);
		}

		/// <summary>
		/// The prefab "SimpleChip{id}" when there is one, else the common "SimpleChip" given the id.
		/// free leaves the chip out of any slot.
		/// </summary>
		public Chip GetNewSimpleChip(int x, int y, Vector3 position, int id, int chipLevel = 0, int layerOffset = 0, bool free = false)
		{
			// id 3 uses "SimpleChip3" when that item exists and the shared "SimpleChip" otherwise.
			// A negative x or y also makes the chip free.
			string key = ContentAssistant.main.HasItem("SimpleChip" + id) ? "SimpleChip" + id : "SimpleChip";
			var chip = ContentAssistant.main.GetItem<Chip>(key, position);
			if (!chip)
				return null;
			chip.id = id;
			chip.ChipLevel = chipLevel;
			if (layerOffset != 0)
				chip.SetLayer(chip.GetLayer() + layerOffset);
			return PlaceChip(chip, x, y, free || x < 0 || y < 0);
		}

		private Chip GetNewStepBomb(int x, int y, Vector3 position, int colorId)
		{
			var chip = ContentAssistant.main.GetItem<StepBombChip>("StepBomb", position);
			// Without a StepBomb item, a plain chip of the same colour is made instead.
			if (!chip)
				return GetNewSimpleChip(x, y, position, colorId);
			chip.id = colorId;
			PlaceChip(chip, x, y);
			// Init runs after the chip is in its slot.
			chip.Init(colorId, 0);
			return chip;
		}

		public Chip GetNewEmptyChip(int x, int y, Vector3 position)
		{
			var chip = ContentAssistant.main.GetItem<Chip>("EmptyChip", position);
			if (!chip)
				return null;
			// id -1 marks the empty chip.
			chip.id = -1;
			return PlaceChip(chip, x, y);
		}

		/// <summary>
		/// _bomb plays the appear effect, as for a booster placed on the board.
		/// </summary>
		public Chip GetNewRainbow(int x, int y, Vector3 position, bool _bomb = false, int chipLevel = 0, int layerOffset = 0)
		{
			var chip = ContentAssistant.main.GetItem<Chip>("Rainbow", position);
			if (!chip)
				return null;
			chip.id = (int)Constants.ChipType.Rainbow;
			chip.powerup = Chip.PowerupType.Rainbow;
			if (_bomb)
				PlayAppearEffect(position);
			return PlaceChip(chip, x, y);
		}

		public Chip GetNewBombByRadius(int x, int y, Vector3 position, int radius)
		{
			// A radius beyond the names is held to the last one, so with four names a radius of 7
			// becomes 3. The id is Bomb_R0 plus the radius.
			radius = Mathf.Clamp(radius, 0, Constants.BombNames.Length - 1);
			var bomb = ContentAssistant.main.GetItem<Bomb>(Constants.BombNames[radius], position);
			if (!bomb)
				return null;
			bomb.Radius = radius;
			bomb.SetExplosion(new Explosions.MapExplosion(Constants.GetExplosionMap(radius), Constants.GetImpulseMap(radius)));
			bomb.id = (int)Constants.ChipType.Bomb_R0 + radius;
			bomb.powerup = Chip.PowerupType.Bomb;
			return PlaceChip(bomb, x, y);
		}

		public Chip GetNewBombByRadius(Vector3 position, int radius)
		{
			// There is no slot at (-1, -1), so the bomb is left free under the slot folder.
			return GetNewBombByRadius(-1, -1, position, radius);
		}

		public Chip GetNewSwapRocket(int x, int y, Vector3 position, int chipLevel)
		{
			var rocket = ContentAssistant.main.GetItem<SwapRocket>("SwapRocket", position);
			if (!rocket)
				return null;
			rocket.ChipLevel = chipLevel;
			return PlaceChip(rocket, x, y);
		}

		/// <summary>
		/// _hasSoil wraps the acorn in a soil shell of power 1.
		/// </summary>
		public Chip GetNewAcorn(int x, int y, Vector3 position, int chipLevel, int layerOffset, bool _hasSoil = false, int level = 1)
		{
			var acorn = ContentAssistant.main.GetItem<Acorn>("Acorn", position);
			if (!acorn)
				return null;
			acorn.id = (int)BasicType.Nut;
			// Placed before SetLevel, so the level is set on a chip already in its slot.
			// GenerateChips passes the cell's fruitLevel here.
			PlaceChip(acorn, x, y);
			acorn.SetLevel(level);
			if (_hasSoil)
			{
				var soil = ContentAssistant.main.GetItem<Shell>("Soil");
				if (soil)
				{
					soil.SetPower(1);
					acorn.SetShell(soil);
				}
			}
			return acorn;
		}

		public Chip GetNewJuice(int x, int y, Vector3 position, int chipLevel)
		{
			var juice = ContentAssistant.main.GetItem<Juice>("Juice", position);
			if (!juice)
				return null;
			juice.id = (int)BasicType.Juice;
			juice.ChipLevel = chipLevel;
			return PlaceChip(juice, x, y);
		}

		/// <summary>
		/// Puts a bomb of the radius in place of the chip at x, y.
		/// </summary>
		public Chip AddPowerup(int x, int y, int radius)
		{
			// Null when the position has no slot; an existing chip there is hidden by PlaceChip.
			Slot slot = GetSlot(x, y);
			if (!slot)
				return null;
			return GetNewBombByRadius(x, y, slot.transform.position, radius);
		}

		public Chip ReplaceRandomChipToPowerup(int radius, bool effect = false)
		{
			// Uses the default replace rules. When asked for, the effect plays before the bomb
			// appears.
			Slot slot = GetRandomSlotToReplaceChip();
			if (!slot)
				return null;
			if (effect)
				PlayAppearEffect(slot.transform.position);
			return AddPowerup(slot.x, slot.y, radius);
		}

		public Chip ReplaceRandomChipToRainbow()
		{
			Slot slot = GetRandomSlotToReplaceChip();
			if (!slot)
				return null;
			return GetNewRainbow(slot.x, slot.y, slot.transform.position);
		}

		public Chip ReplaceRandomChipToSwapRocket()
		{
			Slot slot = GetRandomSlotToReplaceChip();
			if (!slot)
				return null;
			// The swap rocket always plays the appear effect.
			PlayAppearEffect(slot.transform.position);
			return GetNewSwapRocket(slot.x, slot.y, slot.transform.position, 0);
		}

		#endregion
	}
}
