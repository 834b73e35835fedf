/*
 * Hosts the benchmark modules found on its own object and its children, and shows their output in
 * a persistent UI. Instance creates the object lazily from a Resources prefab, and Init does the
 * one-time setup: it collects and initialises the modules, builds the header and shows the main
 * section. Each frame, Update either runs every module and rebuilds the full text, or, in FPS-only
 * mode, runs just the FPS module and prints its number. GetTitle and GetPureInfo join the module
 * outputs in the same child order, so header cells line up with data cells.
 */
using System.Text;
using Talvitec.Jas.Client.Tools;
using Talvitec.Jas.Client.TA.Benchmarks.BenchmarkModules;
using TMPro;
using UnityEngine;

namespace Talvitec.Jas.Client.TA.Benchmarks
{
    public class SceneBenchmark : MonoBehaviour
    {
        /// <summary>
        /// Set on the first access to Instance and reused after that. Unity's null comparison
        /// treats a destroyed instance as missing, so the next access creates a new one.
        /// </summary>
        private static SceneBenchmark _instance;

        [SerializeField]
        private TextMeshProUGUI text;
        [SerializeField]
        private TextMeshProUGUI fpsText;
        [SerializeField]
        private GameObject mainSection;
        [SerializeField]
        private GameObject fpsSection;

        private readonly StringBuilder _benchText = new StringBuilder();
        private BaseBenchmarkModule[] _modules;

        private bool _init;
        private string _benchInfoHeader;
        private bool _collectMainSectionData;

        private FpsBenchmarkModule _fpsModule;

        public static SceneBenchmark Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                _instance = Instantiate(Resources.Load<SceneBenchmark>("Benchmarks/SceneBenchmark"));
                return _instance;
            }
        }
        
        public void Init()
        {
            // Stops repeated calls from initialising the modules again or rebuilding the header.
            if (_init)
            {
                return;
            }

            // Keeps the overlay and its module state across scene loads.
            DontDestroyOnLoad(gameObject);
            
            InitModules();
            _benchInfoHeader = $"<b>{InGameBuildInfo.Instance.VersionBuildCommitInfo()}</b>\n\n";
            
            _collectMainSectionData = true;
            mainSection.SetActive(true);
            fpsSection.SetActive(false);

            _init = true;
        }
        
        public static void Deinit()
        {
            if (Instance != null)
            {
                Destroy(Instance.gameObject);
            }
        }

        private void InitModules()
        {
            _modules = GetComponentsInChildren<BaseBenchmarkModule>();
            foreach (var module in _modules)
            {
                module.Init();
                
                // If there are several FPS modules, the last one in hierarchy order is kept for
                // the FPS-only display.
                if (module is FpsBenchmarkModule castedModule)
                {
                    _fpsModule = castedModule;
                }
            }
        }

        private void Update()
        {
            // Uses unscaled time so measurements continue when Time.timeScale is 0 or has been
            // changed.
            var deltaTime = Time.unscaledDeltaTime;
            if (_collectMainSectionData)
            {
                UpdateWithMainSection(deltaTime);
            }
            else
            {
                UpdateFpsOnly(deltaTime);
            }
        }
        
        private void UpdateWithMainSection(float deltaTime)
        {
            // The text is rebuilt from scratch each frame. Each module appends its own block, so
            // the display order is the child order.
            _benchText.Clear();
            _benchText.Append(_benchInfoHeader);

            foreach (var module in _modules)
            {
                // Execute runs before GetInfoTo so that each block shows this frame's update.
                module.Execute(deltaTime);
                module.GetInfoTo(_benchText);
            }
            
            text.text = _benchText.ToString();
        }
        
        private void UpdateFpsOnly(float deltaTime)
        {
            // With no FPS module in the hierarchy, FPS-only mode leaves the text unchanged.
            if (_fpsModule == null)
            {
                return;
            }

            _fpsModule.Execute(deltaTime);

            fpsText.text = _fpsModule.Fps.ToString();
        }

        public string GetPureInfo()
        {
            var results = string.Empty;
            foreach (var module in _modules)
            {
                results += module.GetPureInfo();
            }

            return results;
        }

        public string GetTitle()
        {
            var results = string.Empty;
            foreach (var module in _modules)
            {
                results += module.GetTitle();
            }

            return results;
        }

        /// <summary>
        /// Each module gets Reset and then Init. Init also clears the base class window state and
        /// reads each module's starting data again, such as device info and memory.
        /// </summary>
        public void Reset()
        {
            foreach (var module in _modules)
            {
                module.Reset();
                module.Init();
            }
        }
    }
}
