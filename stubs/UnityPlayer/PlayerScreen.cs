// Stands in for the screen and the touch/keyboard input of the Unity player: prints the active UI as lines of object
// paths with their views, texts, buttons, input fields, sliders and dropdowns, and clicks a button, touches and drags (a
// joystick, a held button) or types into a field found by path; holds and releases keys and mouse buttons; a dialog that
// blocks the screen takes the taps on what lies behind it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System.BaseView;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.LowLevel;
using UnityEngine.UI;

namespace UnityPlayer
{
    public static class PlayerScreen
    {
        private static Touch? _screenTouch;
        private static Vector2 _screenTouchEnd;
        private static bool _screenTouchLifted;

        public static void Print(TextWriter output)
        {
            output.WriteLine($"--- screen, frame {Time.frameCount} ---");
            foreach (var (path, go) in ActiveObjects())
            {
                var marks = Describe(go);
                if (marks.Count > 0) output.WriteLine(path + "  " + string.Join("  ", marks));
            }

            output.WriteLine("---");
        }

        /// <summary>
        /// Clicks the object at path (a full path, or the end of exactly one path), as a tap on it would. Where nothing on
        /// a UI object takes the click, the tap goes through it to the screen point it shows at (the mouse button is down
        /// for the next frame there), as it does onto a 3D object shown behind a label.
        /// </summary>
        public static void Click(string path)
        {
            var go = Find(path);
            if (BehindInputBlocker(go))
                throw new InvalidOperationException($"'{path}' is behind a dialog that blocks the screen: the tap goes to the dialog's input blocker");
            if (ExecuteEvents.Execute<IPointerClickHandler>(go, new PointerEventData(EventSystem.current), (h, d) => h.OnPointerClick((PointerEventData)d)))
                return;
            if (!(go.transform is RectTransform))
                throw new InvalidOperationException($"'{path}' takes no click");
            Input.mousePosition = go.transform.position;
            Input.SetMouseButton(0, true);
            Input.SetMouseButton(0, false);
        }

        /// <summary>
        /// Touches the object at path (x, y) pixels from its centre and holds the touch there (a joystick's direction, a
        /// held button); without an offset the touch lifts. Where nothing on a UI object takes the touch, a finger goes
        /// down on the screen there and rests until lifted; a drag while it is held moves it there in the next frame (a look).
        /// </summary>
        public static void Drag(string path, Vector2? offset)
        {
            var go = Find(path);
            var data = new PointerEventData(EventSystem.current) { position = (Vector2)go.transform.position + offset.GetValueOrDefault() };
            var handled = offset.HasValue
                ? ExecuteEvents.Execute<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown((PointerEventData)d))
                : ExecuteEvents.Execute<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp((PointerEventData)d));
            if (handled) return;
            if (!(go.transform is RectTransform)) throw new InvalidOperationException($"'{path}' takes no touch");
            if (offset.HasValue)
            {
                if (!_screenTouch.HasValue || _screenTouchLifted)
                    _screenTouch = new Touch { position = data.position, phase = TouchPhase.Began, type = TouchType.Direct };
                _screenTouchEnd = data.position;
                _screenTouchLifted = false;
            }
            else if (_screenTouch.HasValue)
            {
                _screenTouchLifted = true;
            }
        }

        /// <summary>The finger held on the screen for the coming frame: it goes down, moves, rests, and ends once lifted.</summary>
        public static void NextFrameTouches()
        {
            if (!(_screenTouch is Touch touch))
            {
                Input.SetTouches();
                return;
            }

            Input.SetTouches(touch);
            _screenTouch = touch.phase == TouchPhase.Ended ? null : new Touch
            {
                position = _screenTouchEnd,
                deltaPosition = _screenTouchEnd - touch.position,
                phase = _screenTouchLifted ? TouchPhase.Ended : _screenTouchEnd == touch.position ? TouchPhase.Stationary : TouchPhase.Moved,
                type = TouchType.Direct
            };
        }

        /// <summary>Holds (or releases) a key or mouse button from the next frame on, by its KeyCode name: W, Space, R, Alpha2, Mouse0 (the left button).</summary>
        public static void Hold(string keyName, bool held)
        {
            if (!Enum.TryParse(keyName, true, out KeyCode key) || !Enum.IsDefined(key))
                throw new InvalidOperationException($"No key '{keyName}'");
            Input.SetKey(key, held);
        }

        /// <summary>Types text into the input field at path and ends the edit; on a slider it sets the value, on a dropdown it picks the option of that text.</summary>
        public static void Type(string path, string text)
        {
            var go = Find(path);
            if (go.GetComponent<InputField>() is InputField field && field)
            {
                field.text = text;
                field.onEndEdit.Invoke(field.text);
            }
            else if (go.GetComponent<TMP_InputField>() is TMP_InputField tmpField && tmpField)
            {
                tmpField.text = text;
            }
            else if (go.GetComponent<Slider>() is Slider slider && slider)
            {
                slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown && dropdown)
            {
                dropdown.value = dropdown.options.FindIndex(option => option.text == text);
            }
            else
            {
                throw new InvalidOperationException($"'{path}' is no input field");
            }
        }

        private static List<string> Describe(GameObject go)
        {
            var marks = new List<string>();
            foreach (var component in go.GetComponents<Component>())
            {
                switch (component)
                {
                    case GUIWidget view:
                        marks.Add($"[{view.GetType().Name}]");
                        break;
                    case Text text:
                        marks.Add($"\"{text.text}\"");
                        break;
                    case TMP_Text text:
                        marks.Add($"\"{text.text}\"");
                        break;
                    case Button button:
                        marks.Add(button.IsInteractable() ? "[button]" : "[button, disabled]");
                        break;
                    case Toggle toggle:
                        marks.Add(toggle.isOn ? "[toggle on]" : "[toggle off]");
                        break;
                    case Slider slider:
                        marks.Add($"[slider {slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture)}]");
                        break;
                    case TMP_Dropdown dropdown:
                        marks.Add($"[dropdown {string.Join(" | ", dropdown.options.Select(option => option.text))}: {dropdown.value}]");
                        break;
                    case InputField field:
                        marks.Add($"[input \"{field.text}\"]");
                        break;
                    case TMP_InputField field:
                        marks.Add($"[input \"{field.text}\"]");
                        break;
                }
            }

            return marks;
        }

        /// <summary>
        /// True where a dialog that blocks the screen covers the object: the input blocker (which the GUI puts just behind
        /// that dialog) is drawn over every object before it in the hierarchy and takes the tap, as its image does in Unity.
        /// </summary>
        private static bool BehindInputBlocker(GameObject go)
        {
            var blocker = UnityEngine.Object.FindObjectOfType<UguiGameObjectReferences>()?._inputBloker;
            if (blocker == null || !blocker.gameObject.activeInHierarchy) return false;
            foreach (var (_, item) in ActiveObjects())
            {
                if (item == blocker.gameObject) return false;
                if (item == go) return true;
            }

            return false;
        }

        /// <summary>A PATH ending in #N names the N-th (from 0) of the objects at that path, e.g. of a list's items.</summary>
        private static GameObject Find(string path)
        {
            var hash = path.LastIndexOf('#');
            var index = hash > 0 && int.TryParse(path.Substring(hash + 1), out var n) ? n : -1;
            if (index >= 0) path = path.Substring(0, hash);
            var objects = ActiveObjects().ToList();
            var exact = objects.Where(o => o.Path == path).ToList();
            var matches = exact.Count > 0 ? exact : objects.Where(o => o.Path.EndsWith("/" + path, StringComparison.Ordinal)).ToList();
            if (index >= 0 ? index >= matches.Count : matches.Count != 1)
                throw new InvalidOperationException(matches.Count == 0 ? $"No active object at '{path}'" : $"'{path}' names {matches.Count} objects");
            return matches[Math.Max(index, 0)].Go;
        }

        private static IEnumerable<(string Path, GameObject Go)> ActiveObjects()
        {
            foreach (var root in EngineLoop.RootGameObjects())
            foreach (var item in Walk(root, root.name))
                yield return item;
        }

        private static IEnumerable<(string Path, GameObject Go)> Walk(GameObject go, string path)
        {
            if (!go.activeInHierarchy) yield break;
            yield return (path, go);
            for (var i = 0; i < go.transform.childCount; i++)
            {
                var child = go.transform.GetChild(i).gameObject;
                foreach (var item in Walk(child, path + "/" + child.name))
                    yield return item;
            }
        }
    }
}
