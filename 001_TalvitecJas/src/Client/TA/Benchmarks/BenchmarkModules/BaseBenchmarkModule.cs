/*
 * Drives a benchmark module through an optional time window. Execute adds up frame time, calls
 * OnStartExecute once when the window opens, calls OnExecute on every frame inside it, and calls
 * OnStopExecute once when the window closes. Subclasses supply these hooks and three text outputs:
 * a readable display block, a semicolon-separated data row and a header row that matches it. When
 * no work period is set, Execute calls OnExecute on every call and never calls the start or stop
 * hooks.
 */
using System.Text;
using NaughtyAttributes;
using UnityEngine;

namespace Talvitec.Jas.Client.TA.Benchmarks.BenchmarkModules
{
    public abstract class BaseBenchmarkModule : MonoBehaviour
    {
        [SerializeField]
        private bool _hasWorkPeriod;
        [ShowIf(nameof(_hasWorkPeriod))]
        [SerializeField]
        private float _startWorkTime;
        [ShowIf(nameof(_hasWorkPeriod))]
        [Tooltip("0 - infinite")]
        [SerializeField]
        private float _duration;

        private float _timer;
        /// <summary>
        /// True from the OnStartExecute call until the OnStopExecute call, which keeps each hook to
        /// one call per window.
        /// </summary>
        private bool _processing;

        public abstract void GetInfoTo(StringBuilder output);
        public abstract string GetPureInfo();
        public abstract string GetTitle();

        public void Init()
        {
            _timer = 0f;
            _processing = false;
            OnInit();
        }
        
        public void Execute(float deltaTime)
        {
            if (_hasWorkPeriod)
            {
                _timer += deltaTime;

                if (_timer < _startWorkTime)
                {
                    return;
                }

                // Example: with start 2 and duration 5, frames before 2 s return early, frames
                // from 2 s to 7 s execute, and the first frame past 7 s stops the window. With
                // duration 0 the window never closes.
                if (_duration > 0 && _timer > _startWorkTime + _duration)
                {
                    if (_processing)
                    {
                        OnStopExecute();
                        _processing = false;
                    }

                    return;
                }
                
                if (!_processing)
                {
                    OnStartExecute();
                    _processing = true;
                }
            }

            OnExecute(deltaTime);
        }

        /// <summary>
        /// Clears only the timer, not _processing, so an open window stays open and its timing
        /// starts again from zero.
        /// </summary>
        public void Reset()
        {
            _timer = 0f;
            OnReset();
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnStartExecute()
        {
        }
        
        protected virtual void OnStopExecute()
        {
        }

        protected virtual void OnExecute(float deltaTime)
        {
        }

        protected virtual void OnReset()
        {
        }
    }
}
