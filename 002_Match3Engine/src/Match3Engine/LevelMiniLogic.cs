/*
 * Base component for per-level rules that exposes playing, complete, failed and finished flags
 * through virtual properties which subclasses set. Initialize marks it playing. ResetAll restores
 * the flags to playing and not complete, failed or finished, and stops every coroutine running on
 * this component. MainRoutine is an empty default for subclasses to override.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Match3Engine
{
    public class LevelMiniLogic : MonoBehaviour
    {
        #region Properties

        public virtual bool IsPlaying
        {
            get { return _playing; }
        }

        public virtual bool IsComplete
        {
            get { return _complete; }
        }

        public virtual bool IsFailed
        {
            get { return _failed; }
        }

        public virtual bool IsFinished
        {
            get { return _finished; }
        }

        #endregion

        #region Members

        protected bool _complete;
        protected bool _failed;
        protected bool _finished;

        protected bool _playing = true;

        #endregion

        #region Methods

        public virtual void Initialize(Match3Level.FieldData fd)
        {
            _playing = true;
        }

        public virtual void ResetAll()
        {
            _playing = true;
            _complete = false;
            _failed = false;
            _finished = false;

            StopAllCoroutines();
        }

        protected virtual IEnumerator MainRoutine()
        {
            yield break;
        }

        #endregion
    }

}
