/*
 * Keeps nut chips coming from the generators until the number of acorns on the field reaches
 * _maxOnField. Initialize reads the chance and maximum from the level's nut data, caches the Acorn
 * items, and marks the logic complete from the start, so it never holds back level completion.
 * Update adds the nut id to ChipSet with the born chance and subscribes ChipGenerationHandler to
 * every slot generator whenever the field is below the maximum. The handler removes the id and
 * unsubscribes once a nut is generated while the field is at or above it.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Abilities;
using UnityEngine;

namespace Match3Engine
{
    public class NutsMiniLogic : LevelMiniLogic
    {
        private bool _ice;
        private int _bornChance;
        private int _maxOnField;
        
        private bool _waitForGeneration;

        List<MonoBehaviour> _nuts;

        public NutsMiniLogic()
        {
        }

        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);
            this._complete = true;
            _ice = fd.nuts.ice;
            _bornChance = fd.nuts.chance;
            _maxOnField = fd.nuts.max;
            _nuts = FieldAssistant.main.ForceCachedItemsList(typeof(Acorn));
        }

        public override void ResetAll()
        {
            base.ResetAll();
            _bornChance = 0;
            _maxOnField = 0;
        }

        private void ChipGenerationHandler(Chip generatedChip, SlotGenerator sg)
        {
            if (_waitForGeneration)
            {
                if (generatedChip.id != (int)BasicType.Nut)
                {
                    return;
                }

                // Generated chips are not counted here; only the cached acorn list's count
                // decides, so with a maximum of 3 and 3 acorns present the nut leaves the chip
                // set.
                if (_nuts.Count >= _maxOnField)
                {
                    ChipSet.RemoveChip((int)BasicType.Nut);
                    
                    foreach (SlotGenerator slotGenerator in FieldAssistant.main.allSlotGenerators)
                    {
                        slotGenerator.OnChipGenerated -= ChipGenerationHandler;
                    }
                    _waitForGeneration = false;
                }
            }
        }
        
        void Update()
        {
            if(_nuts.Count < _maxOnField
               && _waitForGeneration == false)
            {
                _waitForGeneration = true;
                    
                if(ChipSet.HasChip((int)BasicType.Nut) == false)
                    ChipSet.AddExtraChip((int)BasicType.Nut, _bornChance);
                    
                foreach (SlotGenerator slotGenerator in FieldAssistant.main.allSlotGenerators)
                {
                    slotGenerator.OnChipGenerated += ChipGenerationHandler;
                }
            }
        }

        private void OnDestroy()
        {
            foreach (SlotGenerator slotGenerator in FieldAssistant.main.allSlotGenerators)
            {
                slotGenerator.OnChipGenerated -= ChipGenerationHandler;
            }
        }
    }
}
