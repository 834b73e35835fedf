/*
 * Measures the per-frame cost of a list of effect prefabs in a running Unity scene. VfxTester
 * waits out a start delay while sampling an empty-scene baseline, then runs each VfxTestUnit in
 * turn with a pause between them and quits after the last. Each unit instantiates its prefab in a
 * grid, plays its particle systems and adds profiler recorder timings each frame to TestData,
 * which returns integer averages. The averages go to the Unity log and to a semicolon-separated
 * CSV, where each unit's cost is also given minus the baseline.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Profiling;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools
{
    public class VfxTester : MonoBehaviour
    {
        private const float StartDelay = 10;
        /// <summary>
        /// Factor of 1e-6 applied to nanosecond averages in the CSV, so 16,000,000 ns is written as
        /// 16.
        /// </summary>
        private const double MsToSec = .000001;
        /// <summary>
        /// Seconds to wait after a unit finishes before the next starts. The baseline window is
        /// this plus one second at the end of the start delay.
        /// </summary>
        private const float DelayBetweenTest = 2;

        public VfxTestUnit[] testUnits;
        private float _delay;
        private int _index;
        private bool _isStop;

        private TestData _emptyLevelData;
        private Recorder _playerLoopRecorder;
        private Recorder _gfxWaitRecorder;
        private Recorder _gfxPresentFrameRecorder;
        private Recorder _renderCameraRecorder;

        private void Start()
        {
            // Turning off VSync lets targetFrameRate of 60 set the frame rate. runInBackground
            // keeps the loop running when the window loses focus.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 60;
            Application.runInBackground = true;

            _index = -1;
            _delay = StartDelay;
            _emptyLevelData = new TestData();
            
            _playerLoopRecorder = Recorder.Get("PlayerLoop");
            _playerLoopRecorder.enabled = true;
            _playerLoopRecorder.CollectFromAllThreads();
            
            _gfxWaitRecorder = Recorder.Get("Gfx.WaitForPresentOnGfxThread");
            _gfxWaitRecorder.enabled = true;
            _gfxWaitRecorder.CollectFromAllThreads();
            
            _gfxPresentFrameRecorder = Recorder.Get("Gfx.PresentFrame");
            _gfxPresentFrameRecorder.enabled = true;
            _gfxPresentFrameRecorder.CollectFromAllThreads();
            
            _renderCameraRecorder = Recorder.Get("ScriptableRenderer.Execute: JAS_URP_Renderer_01_High_Forward");
            _renderCameraRecorder.enabled = true;
            _renderCameraRecorder.CollectFromAllThreads();
        }

        private void Update()
        {
            if (_isStop)
            {
                Application.Quit();
                return;
            }

            // Only the PlayerLoop recorder is checked. While it is invalid the frame is skipped,
            // which also pauses the countdown.
            if (!_playerLoopRecorder.isValid)
            {
                return;
            }

            if (_delay > 0)
            {
                _delay -= Time.deltaTime;
                
                // Before any unit starts, the last DelayBetweenTest + 1 = 3 seconds of the
                // 10-second start delay add one baseline sample per frame. CPU cost is PlayerLoop
                // time minus the time spent waiting for present on the graphics thread.
                if (_index < 0 && _delay <= DelayBetweenTest + 1)
                {
                    _emptyLevelData.AddData(
                        _playerLoopRecorder.elapsedNanoseconds - _gfxWaitRecorder.elapsedNanoseconds,
                        _gfxPresentFrameRecorder.elapsedNanoseconds,
                        _renderCameraRecorder.elapsedNanoseconds,
                        1);
                }

                if (_delay <= 0)
                {
                    // When no unit is left, the report is written here and the flag makes the next
                    // frame quit. With an empty testUnits array this happens right after the start
                    // delay.
                    if (!TrySwitchToNextTestUnit())
                    {
                        OnTestComplete();
                        _isStop = true;
                        return;
                    }

                    testUnits[_index].Start(transform, _playerLoopRecorder, _gfxWaitRecorder,
                        _gfxPresentFrameRecorder, _renderCameraRecorder);
                }

                return;
            }

            // A unit returns false once its stage time has elapsed. The inter-test delay then
            // starts, and when it runs out the next unit is started.
            var isProgress = testUnits[_index].Update();
            if (isProgress)
            {
                return;
            }

            _delay = DelayBetweenTest;
        }

        private bool TrySwitchToNextTestUnit()
        {
            _index++;
            return _index < testUnits.Length;
        }

        private void OnTestComplete()
        {
            PrintLog();
            WriteLog();
        }

        private void PrintLog()
        {
            _emptyLevelData.GetResult(out var cpu, out var gfxpf, out var singleCamera);
            
            Debug.Log("Empty level " +
                      $"cpu={cpu}," +
                      $"gfxpf={gfxpf}," +
                      $"rsc={singleCamera}");  
            
            foreach (var testUnit in testUnits)
            {
                testUnit.UpdateData.GetResult(out cpu, out gfxpf, out singleCamera);
                Debug.Log($"FX Update=[{testUnit.go.name}] " +
                          $"cpu={cpu}," +
                          $"gfxpf={gfxpf}," +
                          $"rsc={singleCamera}");  
            }
        }

        private void WriteLog()
        {
            var date = DateTime.Now.ToString("yyyy.dd.MM_HH.mm.ss");
            var path = Path.Combine(Application.persistentDataPath, $"vfx_{date}.csv");
            using (var writer = new StreamWriter(path))
            {
                var header = "Name;Test count;Particle system count;" +
                             "CPU;Self CPU;GPU;Self GPU;Disabled object count";
                writer.WriteLine(header);

                _emptyLevelData.GetResult(
                    out var emptyCpu,
                    out var gfxpf,
                    out var emptyRsc);
                // The baseline row has nothing to subtract, so its Self columns repeat its totals,
                // and its counts are 0.
                var record = $"EmptyLevel;0;0;" +
                             $"{emptyCpu * MsToSec};" +
                             $"{emptyCpu * MsToSec};" +
                             $"{emptyRsc * MsToSec};" +
                             $"{emptyRsc * MsToSec};" +
                             $"0";
                writer.WriteLine(record);

                var flushCounter = 0;
                foreach (var testUnit in testUnits)
                {
                    testUnit.UpdateData.GetResult(out var cpu, out gfxpf, out var rsc
                    );
                    
                    // Self columns subtract the baseline before scaling and can be negative. For
                    // example, cpu 9,000,000 ns with a baseline of 7,000,000 ns gives CPU 9 and
                    // Self CPU 2. The GPU columns carry render-camera recorder averages.
                    record = $"{testUnit.go.name};" +
                             $"{testUnit.testCount};" +
                             $"{testUnit.ParticleSystemCount};" +
                             $"{cpu * MsToSec};" +
                             $"{(cpu - emptyCpu) * MsToSec};" +
                             $"{rsc * MsToSec};" +
                             $"{(rsc - emptyRsc) * MsToSec};" +
                             $"{testUnit.DisabledCount}";
                    writer.WriteLine(record);

                    flushCounter++;
                    if (flushCounter >= 10)
                    {
                        writer.Flush();
                        flushCounter = 0;
                    }
                }

                writer.Flush();
                writer.Close();

                Debug.Log($"Log was saved in {path}");
            }
        }
    }

    /// <summary>
    /// One prefab under test. Start creates testCount copies, and because only stage 0 exists, the
    /// unit runs once for time seconds before Update returns false.
    /// </summary>
    [Serializable]
    public class VfxTestUnit
    {
        public GameObject go;
        public float time = 5;
        public int testCount;
        
        private int _stageIndex = -1;

        private float _time;
        private GameObject[] _fxs;
        private Transform _root;
        private ParticleSystem[] _particleSystems;
        private Recorder _playerLoopRecorder;
        private Recorder _gfxWaitRecorder;
        private Recorder _gfxPresentFrameRecorder;
        private Recorder _renderCameraRecorder;

        public TestData CreateData { get; private set; }
        public TestData UpdateData { get; private set; }
        /// <summary>
        /// Both this value and DisabledCount come from the last instantiated copy, because
        /// CreateVfx overwrites them for each copy.
        /// </summary>
        public int ParticleSystemCount => _particleSystems.Length;
        public int DisabledCount { get; private set; }

        public void Start(
            Transform root, 
            Recorder playerLoopRecorder,
            Recorder gfxWaitRecorder, 
            Recorder gfxPresentFrameRecorder,
            Recorder renderCameraRecorder)
        {
            _root = root;
            _playerLoopRecorder = playerLoopRecorder;
            _gfxWaitRecorder = gfxWaitRecorder;
            _gfxPresentFrameRecorder = gfxPresentFrameRecorder;
            _renderCameraRecorder = renderCameraRecorder;
            CreateData = new TestData();
            UpdateData = new TestData();
            NextStage();
        }

        /// <summary>
        /// Counts the stage down. When time runs out, NextStage destroys the copies, and since no
        /// stage is left, Update returns false without sampling that frame.
        /// </summary>
        public bool Update()
        {
            _time -= Time.deltaTime;
            if (_time <= 0 && !NextStage())
            {
                return false;
            }

            SaveData(false, 1);
            return true;
        }

        private bool NextStage()
        {
            Clear();
            _time = time;

            _stageIndex++;
            var hasNextStage = _stageIndex < 1;
            if (hasNextStage)
            {
                CreateVfx();
            }

            return hasNextStage;
        }

        private void CreateVfx()
        {
            _fxs = new GameObject[testCount];
            // The grid side is sqrt(testCount) + 0.5, rounded, and positions are centred on the
            // root. For testCount 10, 3.16 + 0.5 rounds to 4, rowHalf is 2, and copy 5 lands in
            // row 1, column 1 at offset (-1, 0, -1).
            var row = Mathf.RoundToInt(Mathf.Sqrt(testCount) + .5f);
            var rowHalf = row * .5f;
            for (var i = 0; i < testCount; i++)
            {
                _fxs[i] = UnityEngine.Object.Instantiate(go);
                var temp = i / row;
                var x = i - temp * row;
                _fxs[i].transform.position = _root.position + new Vector3(x - rowHalf, 0, temp - rowHalf);
                // Play is called only on systems that no system in the same copy lists as a
                // sub-emitter.
                _particleSystems = GetParticleSystemsWithoutSubEmitters(
                    _fxs[i].GetComponentsInChildren<ParticleSystem>());
                foreach (var particle in _particleSystems)
                {
                    particle.Play();
                }

                // Counts objects in the copy, root included, whose own active flag is off.
                // includeInactive true is needed to find them.
                DisabledCount = _fxs[i].GetComponentsInChildren<Transform>(true)
                    .Count(a => !a.gameObject.activeSelf);
            }

            SaveData(true, 1);
        }

        private static ParticleSystem[] GetParticleSystemsWithoutSubEmitters(ParticleSystem[] particles)
        {
            // Gathers every sub-emitter system referenced by any system in the array. Except then
            // removes them and also drops duplicates.
            var subEmitters = particles.Select(it => it.subEmitters)
                .SelectMany(it => Enumerable.Range(0, it.subEmittersCount).Select(it.GetSubEmitterSystem));

            return particles.Except(subEmitters).ToArray();
        }

        /// <summary>
        /// Adds one sample to CreateData or UpdateData. The CPU figure is PlayerLoop minus
        /// wait-for-present, as for the baseline.
        /// </summary>
        private void SaveData(bool isCreate, int count)
        {
            (isCreate ? CreateData : UpdateData).AddData(
                _playerLoopRecorder.elapsedNanoseconds - _gfxWaitRecorder.elapsedNanoseconds,
                _gfxPresentFrameRecorder.elapsedNanoseconds,
                _renderCameraRecorder.elapsedNanoseconds,
                count);
        }

        private void Clear()
        {
            if (_fxs == null) return;
            foreach (var fx in _fxs)
            {
                UnityEngine.Object.Destroy(fx);
            }
        }
    }

    /// <summary>
    /// Running totals of three timings plus a sample count. GetResult divides each total by the
    /// count with integer division, so totals 15, 16 and 17 over 3 samples give 5, 5 and 5. It
    /// throws DivideByZeroException when no sample was added.
    /// </summary>
    public class TestData
    {
        private long _recordCpu;
        private long _recordGfxPresentFrame;
        private long _recordSingleCamera;
        private long _count;

        public void AddData(long recordCpu, long recordGfxPresentFrame, long recordSingleCamera, int count)
        {
            _recordCpu += recordCpu;
            _recordGfxPresentFrame += recordGfxPresentFrame;
            _recordSingleCamera += recordSingleCamera;
            _count += count;
        }

        public void GetResult(
            out long recordCpu, 
            out long recordGfxPresentFrame, 
            out long recordSingleCamera)
        {
            recordCpu = _recordCpu / _count;
            recordGfxPresentFrame = _recordGfxPresentFrame / _count;
            recordSingleCamera = _recordSingleCamera / _count;
        }
    }
}
