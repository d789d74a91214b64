/*
 * Makes every HoneyAbility on the slot's neighboring sides refresh its border. It skips a null
 * slot, a missing neighbor, and a neighbor without honey.
 */
using Match3Engine.Abilities;

namespace Match3Engine.Abilities.Extension
{
    public static class HoneyExtension
    {
        public static void UpdateNearHoney(this Slot abilitySlot)
        {
            if (abilitySlot == null)
                return;

            foreach (Side side in System.Enum.GetValues(typeof(Side)))
            {
                Slot slot = abilitySlot[side];

                if (slot == null)
                    continue;

                HoneyAbility ability = slot.GetAbility<HoneyAbility>();

                if (ability == null)
                    continue;

                ability.UpdateBorder();
            }
        }
    }
}
