/*
 * Base class for coroutine waits that end a step, signalled through a shared isFinished flag.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public abstract class FUECondition
    {

        [HideInInspector] public bool isFinished;

        public abstract IEnumerator Wait();
    }
}
