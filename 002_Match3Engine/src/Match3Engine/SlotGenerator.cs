/*
 * Spawns a new chip into its slot whenever the slot is empty, and stays registered in
 * allSlotGenerators while it exists. Each frame it checks its conditions in order and spawns at
 * most once per 0.15 seconds. GenerateManual can take over spawning by returning true; otherwise a
 * random chip is created 0.2 units above and OnChipGenerated is raised.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine {
	public class SlotGenerator : MonoBehaviour {
		public Slot slot;
		public SlotForChip slotForChip;
		public ChipManualCreation GenerateManual;
		public ChipCreatedEvent OnChipGenerated;
		public bool auto;
		public int sharedBornId = -1;
		private float lastTime = -10f;
		private float delay = 0.15f;

		private void Awake() {
			slot = GetComponent<Slot>();
			slotForChip = GetComponent<SlotForChip>();
			FieldAssistant.main.allSlotGenerators.Add(this);
		}

		private void OnDestroy() {
			FieldAssistant.main.allSlotGenerators.Remove(this);
		}

		private void Update() {
			if (!SessionAssistant.Instance.CanIGravity()) {
				return;
			}
			// A non-auto generator only survives on the top row, height minus one. This check runs
			// only once gravity is allowed.
			if (!auto && slot.y != FieldAssistant.height - 1) {
				Destroy(this);
				return;
			}
			if (slotForChip.GetChip()) {
				return;
			}
			if (slot.LockGravity || slot.GetBlock() || slot.waitChip) {
				return;
			}
			// lastTime starts at -10, so the first spawn is not delayed.
			if (lastTime + delay > Time.time) {
				return;
			}
			// The time is stamped before GenerateManual runs, so a manual creation also starts the
			// delay.
			lastTime = Time.time;
			if (GenerateManual != null && GenerateManual(this)) {
				return;
			}
			var chip = FieldAssistant.main.GetNewRandomChip(slot.x, slot.y, transform.position + new Vector3(0f, 0.2f, 0f));
			if (OnChipGenerated != null) {
				OnChipGenerated(chip, this);
			}
		}

		public delegate bool ChipManualCreation(SlotGenerator sg);
		public delegate void ChipCreatedEvent(Chip generatedChip, SlotGenerator sg);
	}
}
