/*
 * Measures frames per second over windows of period seconds and exposes the result of the last
 * finished window through Fps. Fps stays 0 until the first window completes.
 */
using System.Text;
using UnityEngine;

namespace Talvitec.Jas.Client.TA.Benchmarks.BenchmarkModules
{
    public class FpsBenchmarkModule : BaseBenchmarkModule
    {
        public int Fps => _fps;

        [SerializeField]
        private float period = 1f;

        private float _fpsTime;
        private int _fpsCount;
        private int _fps;

        protected override void OnInit()
        {
            Reset();
        }

        protected override void OnExecute(float deltaTime)
        {
            _fpsCount++;
            _fpsTime += deltaTime;

            if (_fpsTime < period)
            {
                return;
            }

            // Example: 61 frames over 1.02 s gives 59.8, which rounds to 60. Reset then clears the
            // counters through OnReset and also clears the base class timer.
            _fps = Mathf.RoundToInt(_fpsCount / _fpsTime);
            Reset();
        }
        
        protected override void OnReset()
        {
            _fpsCount = 0;
            _fpsTime = 0f;
        }
        
        public override void GetInfoTo(StringBuilder output)
        {
            output.Append("FPS: ").AppendLine(_fps.ToString());
        }

        public override string GetTitle()
        {
            return "FPS;";
        }

        public override string GetPureInfo()
        {
            return $"{_fps};";
        }
    }
}
