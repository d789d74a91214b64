/*
 * Asset that pairs a list of target names with an IdleObject and can be created from the editor's
 * asset menu.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [CreateAssetMenu(menuName = "BuildingInteractObject")]
    public class BuildingInteractObject : ScriptableObject
    {
        public string[] targets;
        public IdleObject actionStage;
    }
}
