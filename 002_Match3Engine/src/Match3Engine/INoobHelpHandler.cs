/*
 * Event handler that receives a booster type and count whenever help boosters are used.
 */
using Match3Engine;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine 
{
    public interface INoobHelpHandler : IEventHandler
    {
        void NoobHelpBoosterUsed(BoosterType type, int count);
    }
}
