/*
 * Event handler given retry and exit callbacks, plus a CanShow check.
 */
using System;
using UnityEngine;

namespace Match3Engine.Core.EventSystem
{
    public interface ITryAgainHandler : IEventHandler
    {
        void Exit(Action tryAgain,Action exit, UIBaseWindow dependentWindow = null);
		bool CanShow();
    }
}
