/*
 * Loads a named pack of window prefabs from Resources, instantiates each window closed under a
 * single persistent WindowManager, and then opens and closes windows by type. All state is static:
 * the instantiated windows, the list of opened ones, the start window, and the public ready flag
 * and 0–1 progress that the loading coroutine updates as it runs. LoadWindowsPackWithDelay must
 * finish before the show or close methods are used, because they search the array it builds.
 * Loading a new pack first closes and destroys the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.UI
{
    /// <summary>
    /// Asset listing the window prefabs of one pack and which of them opens first.
    /// </summary>
    [CreateAssetMenu(menuName = "Settings/Windows Pack Settings")]
    public class WindowsPackSettings : ScriptableObject
    {
        public BaseWindow[] windows;
        public BaseWindow startWindow;
    }

    public class WindowManager : MonoBehaviour
    {
        public const string MainMenu = "MainMenu";
        public const string Battle = "Battle";
        public const string EndBattle = "EndBattle";

        /// <summary>
        /// Windows that are currently shown. The private ShowWindow keeps this list free of
        /// duplicates, and it is emptied when the pack is destroyed.
        /// </summary>
        private static List<BaseWindow> _openedWindows = new List<BaseWindow>();

        private static WindowManager _instance;

        private static BaseWindow[] _windows;

        public static float readyProgress;
        public static bool ready;

        private static BaseWindow _startWindow;

        public static WindowManager Instance
        {
            get
            {
                // Found lazily in the scene. Loading instantiates the windows under this object,
                // so one WindowManager must exist.
                if (_instance == null) _instance = FindObjectOfType<WindowManager>();

                return _instance;
            }
        }

        private void Start()
        {
            // Keeps the manager and its child windows alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }

        public static IEnumerator LoadWindowsPackWithDelay(string packName, bool autoShowMainWindow)
        {
            ready = false;
            readyProgress = 0;

            CloseAndDestroyAllWindows();
            yield return null;

            readyProgress = 0.05f;

            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            yield return null;
            readyProgress = 0.1f;

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            yield return null;

            // For example, packName "Battle" loads "UI/BattleWindowsPack".
            string path = "UI/" + packName + "WindowsPack";

            ResourceRequest rr = Resources.LoadAsync<WindowsPackSettings>(path);

            while (!rr.isDone)
            {
                // The async load fills progress from 0.1 to 0.5.
                readyProgress = 0.1f + rr.progress * 0.4f;
                yield return null;
            }

            // The early exits below leave ready false, and the previous pack has already been
            // destroyed.
            if (rr.asset == null)
            {
                Debug.LogError("Window asset is empty");
                yield break;
            }

            var windowsPackSettings = rr.asset as WindowsPackSettings;
            if (windowsPackSettings == null)
                yield break;

            var prefabWindows = windowsPackSettings.windows;

            if (prefabWindows == null)
            {
                Debug.LogError("Prefab Windows are empty");
                yield break;
            }

            _startWindow = null;

            // The start window is matched by GameObject name, because the prefab reference in the
            // asset is not one of the instances created below.
            var startWindowName = windowsPackSettings.startWindow != null ? windowsPackSettings.startWindow.gameObject.name : string.Empty;

            _windows = new BaseWindow[prefabWindows.Length];
            for (var i = 0; i < _windows.Length; i++)
            {
                _windows[i] = Instantiate(prefabWindows[i], Instance.transform);
                _windows[i].gameObject.name = prefabWindows[i].gameObject.name;
                // Each window starts closed; only the start window can be shown automatically once
                // loading completes.
                _windows[i].Close();

                if (_windows[i].gameObject.name.Equals(startWindowName))
                    _startWindow = _windows[i];

                // Instantiation fills progress from 0.5 to 1. With four windows, the first one
                // brings it to 0.5 + 0.5 * 1 / 4 = 0.625.
                readyProgress = 0.5f + 0.5f * (i + 1) / _windows.Length;

                Debug.Log("Loaded window " + _windows[i].gameObject.name);
                yield return null;
            }

            ready = true;
            readyProgress = 1;

            if (autoShowMainWindow && _startWindow != null)
                ShowWindow(_startWindow, null);
        }

        public static void ShowStartWindow()
        {
            if (_startWindow != null)
                ShowWindow(_startWindow, null);
        }

        private static void CloseAndDestroyAllWindows()
        {
            if (_windows == null || _windows.Length == 0)
                return;

            for (var i = 0; i < _windows.Length; i++)
            {
                CloseWindow(_windows[i]);
                Destroy(_windows[i].gameObject);
            }

            _openedWindows.Clear();

            _windows = null;

            Debug.Log("Close And Destroy All Windows");
        }

        public static T GetWindowInstance<T>() where T : BaseWindow
        {
            // Returns the first instantiated window assignable to T, so an instance of a subclass
            // also matches.
            foreach (var window in _windows)
                if (window is T w)
                    return w;
            return null;
        }

        public static T ShowWindow<T>(bool closeOther = true, bool forceClose = false, object showParams = null)
            where T : BaseWindow
        {
            var newWindow = GetWindowInstance<T>();

            if (newWindow == null)
                return null;

            // Closes each other opened window, except windows also of type T and, unless
            // forceClose is set, windows marked ignoreAutoClose.
            if (closeOther)
                for (var i = 0; i < _openedWindows.Count; i++)
                    if (!(_openedWindows[i] is T) && (!_openedWindows[i].ignoreAutoClose || forceClose))
                    {
                        CloseWindow(_openedWindows[i]);
                        // CloseWindow removes the entry from _openedWindows, so the index steps
                        // back to avoid skipping the next entry.
                        i--;
                    }

            ShowWindow(newWindow, showParams);
            return newWindow;
        }

        private static void ShowWindow(BaseWindow window, object showParams)
        {
            window.Show(showParams);
            if (!_openedWindows.Contains(window))
                _openedWindows.Add(window);
        }

        public static void CloseWindow<T>() where T : BaseWindow
        {
            var closeWindow = GetWindowInstance<T>();

            if (closeWindow == null)
                return;

            CloseWindow(closeWindow);
        }

        private static void CloseWindow(BaseWindow window)
        {
            window.Close();
            _openedWindows.Remove(window);
        }
    }
}
