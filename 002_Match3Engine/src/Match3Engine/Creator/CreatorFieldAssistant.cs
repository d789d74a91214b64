/*
 * Level-editor version of the field assistant that builds an editable board from
 * Match3Level.FieldData and writes the editor state back into it. ClearLevel makes an empty 11x9
 * board, while LoadLevel fetches saved data through LevelLoadController and runs the generators.
 * Both raise OnLoadField before the camera shows the field. Most Generate overrides run the base
 * class and then copy what it built into CreatorSlot flags, which UpdateFieldData later reads back
 * cell by cell. SaveLevel runs UpdateFieldData and passes fieldData to LevelLoadController. Line
 * order in fieldData.lines runs opposite to field y, so every lookup converts between the two.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Match3Engine;

namespace Match3Engine.Creator
{
	public class CreatorFieldAssistant : FieldAssistant
	{

		/// <summary>
		/// One conveyor cell. id is the 1-based line number, so id - 1 indexes the line colour;
		/// step orders cells along the line; locked is saved as the cell's streamCel.
		/// </summary>
		public struct TransportLine
		{
			public int id;
			public int step;
			public Slot slot;
			public bool locked;

			public TransportLine(int thisId, int thisStep, Slot thisSlot, bool thisLocked)
			{
				id = thisId;
				step = thisStep;
				slot = thisSlot;
				locked = thisLocked;
			}
		}

		/// <summary>
		/// These events are static, so subscribers hear every instance. OnLoadField fires after a
		/// board is built, and OnPreSaveField fires before the editor state is copied into
		/// fieldData.
		/// </summary>
		public static event Action<Match3Level.FieldData> OnLoadField;
		public static event Action<Match3Level.FieldData> OnPreSaveField;

		/// <summary>
		/// Set in Awake to the most recently awakened instance.
		/// </summary>
		public static CreatorFieldAssistant main;
		/// <summary>
		/// Conveyor cells indexed [x, y] in field coordinates; ClearLevel and LoadLevel always
		/// allocate it as 11x9.
		/// </summary>
		public TransportLine[,] transporterLines;
		/// <summary>
		/// Static, so it keeps its value across instances; while it is -1, Start opens an empty
		/// board.
		/// </summary>
		public static int currentLevel = -1;
		/// <summary>
		/// Half the number of labelled portal slots, computed in GeneratePortals and reset to 0 by
		/// ClearLevel.
		/// </summary>
		public int portalsKey;
		public bool Ischanged = false;

		protected override void Awake()
		{
			base.Awake();
			main = this;
		}

		protected void Start()
		{
			if (currentLevel == -1)
			{
				ClearLevel();
			}
		}

		[ContextMenu("ClearLevel")]
		public void ClearLevel()
		{
			// Old board objects are removed before field and fieldData are replaced, so nothing
			// from the previous level remains.
			RemoveFieldImmediate();

			// Field takes width then height, so fieldData gets 9 lines of 11 cells to match.
			field = new Field(11,9);

			fieldData = new Match3Level.FieldData();
			fieldData.lines = new Match3Level.LineData[9];

			for(int lineIter = 0;lineIter < fieldData.lines.Length;lineIter++)
			{
				fieldData.lines[lineIter] = new Match3Level.LineData();
				fieldData.lines[lineIter].cells = new Match3Level.CellData[11];
				for(int cellIter = 0;cellIter < fieldData.lines[lineIter].cells.Length;cellIter++)
				{
					fieldData.lines[lineIter].cells[cellIter] = new Match3Level.CellData(){exists = true, birth = false};
				}
			}

			// Only slots are generated for an empty board; walls, chips and other content are left
			// out.
			GenerateSlots();


			TransporterLinesCore.Init.LineIdSteps = new int[6];
			transporterLines = new TransportLine [11, 9];

			allGrounds.Clear();

			// The slot folder is shifted 1.5 units along x, the same offset that LoadLevel
			// applies.
			slotFolder.transform.position = new Vector3(1.5f, 0, 0);
			portalsKey = 0;

			// The event fires with the new fieldData before the camera frames the field.
			EventHelper.SafeCall(OnLoadField,fieldData);
			FieldCamera.Instance.ShowField();
		}

		[ContextMenu("SaveLevel")]
		public void SaveLevel(int levelNumber = 9999)
		{
			// fieldData is refreshed from the editor first; without this step the saved data would
			// be whatever was last loaded or cleared.
			UpdateFieldData();
			
			LevelLoadController.SaveFieldData(fieldData, levelNumber);
		}
		
		[ContextMenu("Load Level")]
		public void LoadLevel(int levelNumber = 9999)
		{
			RemoveFieldImmediate();

			fieldData = LevelLoadController.GetCreatorFieldData(levelNumber);

			// The field takes the saved width and height, but transporterLines stays 11x9, so
			// conveyor cells must lie within x < 11 and y < 9.
			field = new Field(fieldData.width, fieldData.height);

			TransporterLinesCore.Init.LineIdSteps = new int[6];
			transporterLines = new TransportLine [11, 9];

			// Slots come first because the later generators look slots up by position and read or
			// set CreatorSlot flags on them.
			GenerateSlots();
			GenerateWalls();
			GenerateTransporters();
			GenerateTransportersLines();
			GenerateJelly();
			GenerateCollectors();
			GenerateChipBoxes();
			GeneratePortals();
			GenerateGround();
			GenerateChips();
			GenerateHoney();
			GenerateBlocks();

			slotFolder.transform.position = new Vector3(1.5f, 0, 0);

			EventHelper.SafeCall(OnLoadField,fieldData);
			FieldCamera.Instance.ShowField();
		}

		public void UpdateFieldData()
		{
			// Subscribers run before the loop, so any value they set in a field that the loop
			// writes is overwritten.
			EventHelper.SafeCall(OnPreSaveField,fieldData);

			for(int i = 0; i < fieldData.lines.Length; i++)
			{
				for(int j = 0; j < fieldData.lines[i].Count; j++)
				{
					var cell = fieldData.lines[i][j];
					var x = j;
					var y = field.height - i - 1;
					var slot = slots[new Vector2(x, y)].GetComponent<CreatorSlot>();

					cell.exists = field.slots[x, y];
					cell.birth = slot.isBurnPoint;
					cell.fruit = slot.color;

					// A vertical wall at (x, y) is stored twice: as this cell's right border and
					// as the left border of the next cell in the same line.
					if(field.wallsV[x,y])
					{
						cell.borderRight = true;
						if(j + 1 < fieldData.lines[i].Count)
						{
							var cellR = fieldData.lines[i][j+1];
							if(cellR != null)
								cellR.borderLeft = true;
						}
					}
					else
					{
						cell.borderRight = false;
						if(j + 1 < fieldData.lines[i].Count)
						{
							var cellR = fieldData.lines[i][j+1];
							if(cellR != null)
								cellR.borderLeft = false;
						}
					}

					// A horizontal wall marks this cell's upper border and the lower border of the
					// cell in line i - 1, which is field row y + 1.
					if(field.wallsH[x,y])
					{
						cell.borderUpper = true;
						if(i - 1 >= 0)
						{
							var cellD = fieldData.lines[i-1][j];
							if(cellD != null)
							cellD.borderDown = true;
						}
					}
					else
					{
						cell.borderUpper = false;
						if(i - 1 >= 0)
						{
							var cellD = fieldData.lines[i-1][j];
							if(cellD != null)
							cellD.borderDown = false;
						}
					}

					// Conveyor data is written only where the field has a transporter and
					// transporterLines holds a positive id; all other cells get zeros.
					if(field.transporters[x, y] > 0 && transporterLines[x, y].id > 0)
					{
						cell.streamCel = transporterLines[x, y].locked;
						cell.streamNum = transporterLines[x, y].id;
						cell.streamLenght = transporterLines[x, y].step;
					}
					else
					{
						cell.streamCel = false;
						cell.streamNum = 0;
						cell.streamLenght = 0;
					}
					cell.collector = field.collectors[x, y] == 1;

					// A box is saved only when the field has a block level, the slot actually
					// holds a block, and the slot is neither a flowerbed nor a well. Every other
					// cell also has its lawnmower settings reset.
					bool hasBlockOnCell = field.blocks[x, y] != 0;
					var block = slot.Slot.GetBlock();

					if(hasBlockOnCell && block != null && !slot.hasFlowerbed && !slot.hasWell)
					{
						cell.oldRock = string.Empty;
						cell.oldBlockFull = block == null ? string.Empty : "BOX_EMPTY";
						cell.boxLevel = field.blocks[x, y];
					}
					else
					{
						cell.oldRock = string.Empty;
						cell.oldBlockFull = string.Empty;
						cell.boxLevel = 0;
						cell.lawnmowerDirection = -1;
						cell.lawnmowerBottleCount = 0;
						cell.lawnmowerTargetColor = -1;
						cell.lawnmowerSpeed = 0f;
					}

					bool hasGround = slot.hasGround;
					bool hasGroundWithBomb = slot.hasGroundwithBomb;
					int GroundType = slot.GroundType;
					int GroundDiamondType = slot.GroundDiamondType;

					// Without diamonds or bomb power, GroundType 0, 1 and 2 map to the empty and
					// stone names. With diamonds, each GroundType 0-2 and GroundDiamondType 1-2
					// pair gets its own name; for example, GroundType 1 with GroundDiamondType 2
					// gives GROUND_WITH_STONES_AND_DOUBLE_DIAMONDS. Pairs outside these lists, and
					// plain ground with bomb power but no diamonds, leave oldMud unchanged.
					if(hasGround && !hasGroundWithBomb)
					{
						if(GroundDiamondType == 0 && slot.exploidType == 0)
						{
							if(GroundType == 0)
							{
								cell.oldMud = "GROUND_EMPTY";
							}
							else if (GroundType == 1)
							{
								cell.oldMud = "GROUND_WITH_STONES";
							}
							else if (GroundType == 2)
							{
								cell.oldMud = "GROUND_WITH_DOUBLE_STONES";
							}
						}
						else if(GroundDiamondType > 0)
						{
							if(GroundType == 0 && GroundDiamondType == 1)
							{
								cell.oldMud = "GROUND_WITH_DIAMONDS";
							}
							else if(GroundType == 0 && GroundDiamondType == 2)
							{
								cell.oldMud = "GROUND_WITH_DOUBLE_DIAMONDS";
							}
							else if(GroundType == 1 && GroundDiamondType == 1)
							{
								cell.oldMud = "GROUND_WITH_STONES_AND_DIAMONDS";
							}
							else if(GroundType == 2 && GroundDiamondType == 1)
							{
								cell.oldMud = "GROUND_WITH_DOUBLE_STONES_AND_DIAMONDS";
							}
							else if(GroundType == 1 && GroundDiamondType == 2)
							{
								cell.oldMud = "GROUND_WITH_STONES_AND_DOUBLE_DIAMONDS";
							}
							else if(GroundType == 2 && GroundDiamondType == 2)
							{
								cell.oldMud = "GROUND_WITH_DOUBLE_STONES_AND_DOUBLE_DIAMONDS";
							}
						}
					}
					else if(slot.exploidType > 0 && hasGroundWithBomb != false)
					{
						cell.oldMud = "GROUND_WITH_BOMB";
					}
					else 
					{
						cell.oldMud = string.Empty;
					}

					cell.isChipsFountainWell = slot.hasWell;
					cell.isFruitBox = slot.hasFlowerbed;
					

					// For colour 8, the move count comes from the Cap child and is written only if
					// positive; when no Cap is found, the cell keeps its previous countFreeMoves.
					if(slot.color == 8)
					{
						Cap cap = slot.Slot.GetComponentInChildren<Cap>();
						if(cap != null && cap.MovesCount > 0)
						{
							cell.countFreeMoves = cap.MovesCount;
						}
					}
					else
					{
						cell.countFreeMoves = 0;
					}

					bool hasOccupant = slot.hasOccupant;

					if(hasOccupant)
					{
						cell.yogurt = 1;
					}
					else
					{
						cell.yogurt = 0;
					}

					if (field.portals[x, y] != 0)
					{
						cell.rabbitHole = field.portals[x, y];
					}
					else
					{
						cell.rabbitHole = 0;
					}

					cell.leaf = field.jellies[x, y];

					cell.bombPower = slot.exploidType;
				}
			}

			// A missing or empty fruit list is replaced by five fruits, numbered 0 to 4, each with
			// probability 100.
			if(fieldData.fruits == null || (fieldData.fruits != null && fieldData.fruits.Length == 0))
			{
				fieldData.fruits = new Match3Level.Fruit[5]
				{
					new Match3Level.Fruit() {num = 0, probability = 100},
					new Match3Level.Fruit() {num = 1, probability = 100},
					new Match3Level.Fruit() {num = 2, probability = 100},
					new Match3Level.Fruit() {num = 3, probability = 100},
					new Match3Level.Fruit() {num = 4, probability = 100}
                };
			}
		}

		public override void GenerateSlots()
		{
			// Each call creates a fresh folder and empties both slot lookups, so every slot is
			// rebuilt from fieldData.
			slotFolder = new GameObject();
			slotFolder.name = "Slots";
			
			slots.Clear();
			allSlots.Clear();

			for(int x=0; x<field.width; x++)
			{
				for(int y=0; y<field.height; y++)
				{
					// Cell data is read with the row flipped, as in UpdateFieldData: field row y
					// comes from line height - 1 - y.
					var cell = fieldData.GetCell(x, field.height - y - 1);
					field.slots[x,y] = cell.exists;

					Vector3 localPos = new Vector3();
					// Slots are centred on the folder; with width 11, x = 0 sits at -5 *
					// slotOffset and x = 5 at 0.
					localPos.x = -slotOffset * (0.5f * (field.width-1) - x);
					localPos.y = -slotOffset * (0.5f * (field.height-1) - y);
					
					var newItem = ContentAssistant.main.GetItem<CreatorSlot>("SlotEmpty", localPos);
					newItem.name = "Slot_" + x + "x" + y;
					newItem.transform.parent = slotFolder.transform;
                    newItem.Slot.x = x;
					newItem.Slot.y = y;
					slots.Add(new Vector2(x, y), newItem.Slot);
					allSlots.Add(newItem.Slot);

					newItem.isBurnPoint = cell.birth;

					if(cell.birth)
					{
						newItem.CreateBurnPoint();
					}
					else
					{
						newItem.DestroyBurnPoint();
					}

					newItem.exploidType = cell.bombPower;
				}
			}

			//init slots
			foreach(var slot in allSlots)
			{
				// Initialization runs in a second pass, after every slot has been registered in
				// slots and allSlots.
				slot.Initialize();
				slot.GetComponent<CreatorSlot>().SetExist(field.slots[slot.x, slot.y]);
			}
		}

		public override void GenerateChips()
		{
			for(int x = 0; x < field.width; x++)
			{
				for(int y = 0; y < field.height; y++)
				{
					var cell = fieldData.GetCell(x, field.height - y - 1);

					// The first pass stores fruit numbers up to 11 as fruit + 1 and keeps larger
					// ones as they are, so fruit 3 becomes 4 and fruit 12 stays 12. A box whose
					// content is empty or BOX_EMPTY is stored as -1.
					int chipNum = cell.fruit;
					chipNum = chipNum > 11? chipNum:chipNum+1;

					if(cell.boxLevel > 0)
					{
						if(string.IsNullOrEmpty(cell.oldBlockFull) || cell.oldBlockFull == "BOX_EMPTY")
						{
							chipNum = -1;
						}
					}

					// An unlocked conveyor cell gets chip 21.
					if(cell.streamNum > 0 && !cell.streamCel)
					{
						chipNum = 21;
					}

					field.chips[x, y] = chipNum;
				}
			}

			for(int x = 0; x < field.width; x++)
			{
				for(int y = 0; y < field.height; y++)
				{
					var slot = slots[new Vector2(x,y)].GetComponent<CreatorSlot>();
					var cell = fieldData.GetCell(x, field.height - y - 1);

					// The second pass reverses the +1: when fruit is 11 or less and the stored
					// chip equals fruit + 1, the fruit number itself is used, so 4 goes back to 3.
					// Other values, such as 21, are used as stored.
					int chipNum = field.GetChip(x, y);
						chipNum = cell.fruit <= 11 && chipNum == cell.fruit + 1 ? chipNum-1 : chipNum;

					// A -1 chip is still passed to AddChip when the cell has locks or ice;
					// otherwise the slot gets no chip.
					if(chipNum != -1)
						slot.AddChip(chipNum);
					else if(cell.locks > 0 || cell.ice > 0)
                        slot.AddChip(chipNum);

					// Locks take precedence, so a locked cell with chip 8 skips the Cap move
					// count.
					if(cell.locks > 0)
					{
						slot.AddOrRemoveLock(cell.locks);
					}
					else if(chipNum == 8)
					{
						// The Cap's move count is set before Initialize is called on it.
						var cap = slot.Slot.GetComponentInChildren<Cap>();
						if(cap)
						{
							cap.MovesCount = cell.countFreeMoves;

							cap.Initialize();
						}
				    }
				}
			}
		}

		public override void GenerateTransporters()
		{
			base.GenerateTransporters();
		}

		public override void	GeneratePortals()
		{
			// After the base class places portals, each portal slot found gets its Portal id
			// written into its TextMeshPro label.
			base.GeneratePortals();

			int portalCount = 0;

			for (int x = 0; x < field.width; x++)
			{
				for (int y = 0; y < field.height; y++)
				{
					int portalColor = FieldAssistant.main.field.portals[x, y];
					if (portalColor != 0)
					{
						var posSlot = FieldAssistant.main.GetSlot(x, y);

						if (posSlot)
						{
							var comp = posSlot.GetComponentInChildren<Portal>();

							var texts = comp.gameObject.GetComponentInChildren<TMPro.TextMeshPro>();
							texts.text = comp.id.ToString();

							portalCount++;
						}


					}
				}
			}

			// Integer division: 5 labelled portals give 2.
			portalsKey = portalCount/2;
        }

		public void GenerateTransportersLines()
		{
			// There is one list per entry of LineIds, and a cell's streamNum selects list
			// streamNum - 1, so streamNum must not exceed LineIds.Length.
			List<TransportLine>[] tempArrayTransportLine = new List<TransportLine>[TransporterLinesCore.Init.LineIds.Length];
			for (int i = 0; i < tempArrayTransportLine.Length; i++)
			{
				tempArrayTransportLine[i] = new List<TransportLine>();
			}

			for (int x = 0; x < field.width; x++)
			{
				for (int y = 0; y < field.height; y++)
				{
					CreatorSlot slot = slots[new Vector2(x, y)].GetComponent<CreatorSlot>();
					Match3Level.CellData cell = fieldData.GetCell(x, field.height - y - 1);

					if (cell != null && slot != null && slot.Slot != null)
					{
						// A cell needs both a positive line number and a positive step; it is then
						// stored in transporterLines at its slot position and in its line's list.
						if (cell.streamNum > 0 && cell.streamLenght > 0)
						{
							if(cell.streamNum-1 >= 0)
							{
								transporterLines[slot.Slot.x, slot.Slot.y] = new TransportLine(cell.streamNum, cell.streamLenght, slot.Slot, cell.streamCel);
								tempArrayTransportLine[cell.streamNum - 1].Add(transporterLines[slot.Slot.x, slot.Slot.y]);
							}
						}
					}
				}
			}

			for (int i = 0; i < tempArrayTransportLine.Length; i++)
			{
				List<TransportLine> list = tempArrayTransportLine[i];
				// Sorting by step puts each line's cells in step order, and a cell's neighbours in
				// that order decide which piece is drawn.
				list.Sort((TransportLine item01, TransportLine item02) =>
				{
					return item01.step.CompareTo(item02.step);
				});

				// Example with steps 1, 2 and 3 at (2,4), (3,4) and (4,4): the first cell gets
				// horStartLRLine, the middle one horLine and the last one horFinalLRLine. Vertical
				// runs use the vert pieces the same way.
				for (int j = 0; j < tempArrayTransportLine[i].Count; j++)
				{
					GameObject lineObject = null;
					int max = tempArrayTransportLine[i].Count;
					int curX = tempArrayTransportLine[i][j].slot.x, curY = tempArrayTransportLine[i][j].slot.y;
					int preX = 0, preY = 0, nexX = 0, nexY = 0;
					if (j - 1 >= 0)
					{
						preX = tempArrayTransportLine[i][j - 1].slot.x;
						preY = tempArrayTransportLine[i][j - 1].slot.y;

						if (j + 1 >= max)
						{
							if (curY == preY)
							{
								if (curX > preX)
								{
									lineObject = TransporterLinesCore.Init.horFinalLRLine;
								}

								if (curX < preX)
								{
									lineObject = TransporterLinesCore.Init.horFinalRLLine;
								}
							}
							else if (curX == preX)
							{
								if (curY < preY)
								{
									lineObject = TransporterLinesCore.Init.vertFinalTBLine;
								}

								if (curY > preY)
								{
									lineObject = TransporterLinesCore.Init.vertFinalBTLine;
								}
							}
						}
					}

					if (j + 1 < max)
					{
						nexX = tempArrayTransportLine[i][j + 1].slot.x;
						nexY = tempArrayTransportLine[i][j + 1].slot.y;

						// A gap of at most one column or row counts as adjacent.
						bool horDirCur = Mathf.Abs(nexX - curX) <= 1;
						bool vertDirCur = Mathf.Abs(nexY - curY) <= 1;

						if (curY == nexY && horDirCur)
						{
							lineObject = TransporterLinesCore.Init.horLine;

							if (j - 1 < 0)
							{
								if (curX < nexX)
								{
									lineObject = TransporterLinesCore.Init.horStartLRLine;
								}

								if (curX > nexX)
								{
									lineObject = TransporterLinesCore.Init.horStartRLLine;
								}
							}
						}
						else if (curX == nexX && vertDirCur)
						{
							lineObject = TransporterLinesCore.Init.vertLine;

							if (j - 1 < 0)
							{
								if (curY > nexY)
								{
									lineObject = TransporterLinesCore.Init.vertStartTBLine;
								}

								if (curY < nexY)
								{
									lineObject = TransporterLinesCore.Init.vertStartBTLine;
								}
							}

						}
						else if (curY == preY)
						{
							if (curX > preX)
							{
								lineObject = TransporterLinesCore.Init.horFinalLRLine;
							}

							if (curX < preX)
							{
								lineObject = TransporterLinesCore.Init.horFinalRLLine;
							}
						}
						else if (curX == preX)
						{
							if (curY < preY)
							{
								lineObject = TransporterLinesCore.Init.vertFinalTBLine;
							}

							if (curY > preY)
							{
								lineObject = TransporterLinesCore.Init.vertFinalBTLine;
							}
						}
					}
                    // A cell with no chosen piece gets nothing drawn; this includes the only cell
                    // of a one-cell line.
                    if (lineObject == null)
                        continue;
                    // The piece is instantiated as a child of the cell's slot, at the slot's
                    // position and rotation. It then receives the line id, slot, colour
                    // LineColors[id - 1], step and locked flag.
                    CreatorTransporterLine obj = GameObject.Instantiate(lineObject, tempArrayTransportLine[i][j].slot.transform.position, tempArrayTransportLine[i][j].slot.transform.rotation, tempArrayTransportLine[i][j].slot.transform).GetComponent<CreatorTransporterLine>();
					obj.SetParams(tempArrayTransportLine[i][j].id, tempArrayTransportLine[i][j].slot, TransporterLinesCore.Init.LineColors[tempArrayTransportLine[i][j].id - 1], tempArrayTransportLine[i][j].step, tempArrayTransportLine[i][j].locked);
                }
			}
		}


		public override void GenerateWalls()
		{
			base.GenerateWalls();
		}

		public override void GenerateBlocks()
		{
			base.GenerateBlocks();
		}

		public override void GenerateGround()
		{
			// After the base class builds ground, slot flags are set so that UpdateFieldData can
			// rebuild oldMud later.
			base.GenerateGround();

			Field currentField = FieldAssistant.main.field;

			for (int i = 0; i < currentField.width; i++)
			{
				for (int j = 0; j < currentField.height; j++)
				{
					CreatorSlot slot = slots[new Vector2(i, j)].GetComponent<CreatorSlot>();
					Match3Level.CellData cell = fieldData.GetCell(i, currentField.height - j - 1);

					if (cell != null && slot != null && slot.Slot != null)
					{
						// Only cells saved as GROUND_WITH_BOMB with positive bombPower get the
						// bomb flag.
						if (cell.oldMud == "GROUND_WITH_BOMB" && cell.bombPower > 0)
						{
							slot.hasGroundwithBomb = true;
						}
					}
				}
			}

			// Each ground's LockPower and Jewels become its parent slot's GroundType and
			// GroundDiamondType.
			foreach (var ground in allGrounds)
			{
				ground.GetChip().parentSlot.GetComponent<CreatorSlot>().hasGround = true;
				ground.GetChip().parentSlot.GetComponent<CreatorSlot>().GroundType = ground.LockPower;
				ground.GetChip().parentSlot.GetComponent<CreatorSlot>().GroundDiamondType = ground.Jewels;
			}
		}

		public override void GenerateHoney()
		{
			base.GenerateHoney();
		}

		public override void GenerateChipBoxes()
		{
			base.GenerateChipBoxes();

			// FindObjectsOfType returns active ChipBox objects anywhere in the scene, not just on
			// this field. The CreatorSlot above each one is marked as a flowerbed, which
			// UpdateFieldData saves as isFruitBox.
			var chipBoxes = UnityEngine.Object.FindObjectsOfType<ChipBox>();

			foreach(var chipBox in chipBoxes)
			{
				chipBox.GetComponentInParent<CreatorSlot>().hasFlowerbed = true;
			}
		}
	}
}
