/*
 * Feeds juice chips into the generators until a field maximum or a level total is reached. Update
 * polls every frame. While it is not already waiting, fewer juices than _total have been born and
 * fewer than _maxOnField are on the field, it adds the jam id to ChipSet with the born chance and
 * subscribes ChipGenerationHandler to every slot generator. The handler counts each matching
 * generated chip and, once either limit is hit, removes the id from ChipSet and unsubscribes.
 * Completion is reported once the born juices reach the total.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    public class JuiceMiniLogic : LevelMiniLogic
    {
        private int _jamId;
        private int _total;
        private int _bornChance;
        private int _maxOnField;
        private int _bornCount;
        
        private bool _waitForGeneration;

        private List<MonoBehaviour> _cachedJuices;
        public JuiceMiniLogic()
        {
        }

        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);
            
            // Without jam data every limit stays 0, so Update never starts generation and marks
            // the logic complete on its first frame.
            if (fd.jam == null)
                return;
            
            _jamId = fd.jam.jamId;
            _bornChance = fd.jam.chance;
            _maxOnField = fd.jam.max;
            _total = fd.jam.total;
            
            if(_jamId == (int)BasicType.JuiceBox || _jamId == (int)BasicType.Juice)
                _cachedJuices = FieldAssistant.main.ForceCachedItemsList(typeof(Juice));
                
            // Juices already on the field count as born: with a total of 10 and 3 placed, 7 more
            // can be generated.
            _bornCount = _cachedJuices.Count;
        }

        public override void ResetAll()
        {
            base.ResetAll();
            _bornChance = 0;
            _maxOnField = 0;
            _total = 0;
            _bornCount = 0;
        }

        private void ChipGenerationHandler(Chip generatedChip, SlotGenerator sg)
        {
            if (_waitForGeneration)
            {
                // For a juice box jam the generated chip must be a plain juice; otherwise its id
                // must equal the jam id.
                if (_jamId == (int)BasicType.JuiceBox)
                {
                    if(generatedChip.id != (int)BasicType.Juice)
                        return;
                }
                else if (generatedChip.id != _jamId)
                {
                    return;
                }

                _bornCount++;

                // Either limit stops generation: with a maximum of 4 and 4 juices cached, or with
                // 10 born out of a total of 10.
                if (_maxOnField <= _cachedJuices.Count || _total <= _bornCount)
                {
                    ChipSet.RemoveChip(_jamId);
                    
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
            if(_waitForGeneration == false
               && _bornCount < _total)
            {
                if (_cachedJuices.Count < _maxOnField)
                {
                    _waitForGeneration = true;
                    
                    if(ChipSet.HasChip(_jamId) == false)
                        ChipSet.AddExtraChip(_jamId, _bornChance);
                    
                    foreach (SlotGenerator slotGenerator in FieldAssistant.main.allSlotGenerators)
                    {
                        slotGenerator.OnChipGenerated += ChipGenerationHandler;
                    }
                }
            }
            
            if(_complete == false
               && _total <= _bornCount)
                _complete = true;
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
