// Stand-in for the Unity engine API: the host side (not Unity's) that drives frames and plays the user.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EngineHost
{
    /// <summary>Drives the stand-in engine: frames, scene reset, taps, typing, drags, screen dump.</summary>
    public static class Host
    {
        static float? frameStep;
        static string prefsFolder = Path.Combine(Path.GetTempPath(), "unity-standin-prefs");

        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PrefsFolder { get => prefsFolder; set => prefsFolder = value; }
        public static TextWriter Log { get; set; } = Console.Error;
        public static bool Quiet { get; set; }
        public static List<string> Errors { get; } = new List<string>();
        public static float FrameStep
        {
            get => frameStep ?? (Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 40);
            set => frameStep = value;
        }

        public static void Reset()
        {
            Engine.Reset();
            lock (Errors) Errors.Clear();
        }

        public static void Step() => Engine.Step(FrameStep);

        public static void Run(float gameSeconds)
        {
            double end = Time.t + gameSeconds - 1e-6;
            do Step(); while (Time.t < end);
        }

        public static bool RunUntil(Func<bool> condition, float realSecondsCap = 10f)
        {
            var sw = Stopwatch.StartNew();
            while (true)
            {
                Step();
                if (condition()) return true;
                if (sw.Elapsed.TotalSeconds >= realSecondsCap) return false;
                Thread.Sleep(1);
            }
        }

        public static IEnumerable<GameObject> SceneObjects => Engine.AllSceneObjects();

        public static string PathOf(GameObject go)
        {
            var sb = new StringBuilder(go.name);
            for (var t = go.transform.parent; t != null; t = t.parent) sb.Insert(0, t.name + "/");
            return sb.ToString();
        }

        public static List<GameObject> FindAll(string nameOrPath)
        {
            var key = StripIndex(nameOrPath, out _);
            return Engine.AllSceneObjects().Where(g => g.activeInHierarchy && Matches(g, key)).ToList();
        }

        public static GameObject Find(string nameOrPath)
        {
            var all = FindAll(nameOrPath);
            StripIndex(nameOrPath, out int n);
            return n >= 1 && n <= all.Count ? all[n - 1] : null;
        }

        static string StripIndex(string s, out int n)
        {
            n = 1;
            int i = s.LastIndexOf('#');
            if (i > 0 && int.TryParse(s.Substring(i + 1), out var k)) { n = k; return s.Substring(0, i); }
            return s;
        }

        static bool Matches(GameObject g, string key)
        {
            if (!key.Contains('/')) return g.name == key;
            var p = PathOf(g);
            return p == key || p.EndsWith("/" + key);
        }

        public static bool Tap(string nameOrPath) => Tap(Find(nameOrPath));

        public static bool Tap(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var b = go.GetComponent<Button>();
            var t = go.GetComponent<Toggle>();
            try
            {
                if (b != null && b.enabled && b.interactable) { b.onClick.Invoke(); return true; }
                // A toggle in a group is always switched on here, even when the group allows
                // switching off, whereas in Unity tapping an on toggle in such a group turns it
                // off.
                if (t != null && t.enabled && t.interactable) { t.isOn = t.group != null || !t.isOn; return true; }
            }
            catch (Exception e) { Engine.Error(e, b ?? (Component)t, "Tap " + PathOf(go)); return true; }
            return false;
        }

        public static bool Type(string nameOrPath, string text)
        {
            var f = Find(nameOrPath)?.GetComponent<InputField>();
            if (f == null) return false;
            // onEndEdit is raised by hand after the text is set; in Unity, assigning
            // InputField.text alone raises onValueChanged but not onEndEdit.
            try { f.text = text; f.onEndEdit.Invoke(f.text); }
            catch (Exception e) { Engine.Error(e, f, "Type " + nameOrPath); }
            return true;
        }

        public static bool Drag(string from, string to) => Drag(Find(from), Find(to));

        public static bool Drag(GameObject from, GameObject to)
        {
            if (from == null || to == null) return false;
            var data = new PointerEventData { pointerDrag = from, pointerEnter = null, position = (Vector2)to.transform.position };
            void Send<T>(GameObject g, Action<T> act)
            {
                // Handlers go to every component of the type, enabled or not, whereas Unity's
                // event system skips components that are not active and enabled.
                foreach (var h in g.GetComponents<T>())
                    try { act(h); } catch (Exception e) { Engine.Error(e, h, "Drag " + typeof(T).Name); }
            }
            Send<IBeginDragHandler>(from, h => h.OnBeginDrag(data));
            Send<IPointerEnterHandler>(to, h => h.OnPointerEnter(data));
            data.pointerEnter = to;
            Send<IDragHandler>(from, h => h.OnDrag(data));
            // End drag goes out before the drop here, whereas Unity's input module first sends the
            // drop to the target, searching up its parents, and then ends the drag on the dragged
            // object.
            Send<IEndDragHandler>(from, h => h.OnEndDrag(data));
            Send<IDropHandler>(to, h => h.OnDrop(data));
            return true;
        }

        public static void Pause(bool paused) => Engine.Pause(paused);

        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (var g in Engine.AllSceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                var line = new StringBuilder();
                var text = g.GetComponent<Text>();
                if (text != null && text.enabled)
                    line.Append(" Text=\"").Append(text.text).Append('"').Append(ColorNote(text.color));
                var input = g.GetComponent<InputField>();
                if (input != null) line.Append(" Input=\"").Append(input.text).Append('"');
                var button = g.GetComponent<Button>();
                if (button != null) line.Append(button.interactable && button.enabled ? " Button[on]" : " Button[off]");
                var toggle = g.GetComponent<Toggle>();
                if (toggle != null) line.Append(toggle.isOn ? " Toggle[on]" : " Toggle[off]");
                var slider = g.GetComponent<Slider>();
                if (slider != null) line.Append(" Slider=").Append(slider.value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
                var image = g.GetComponent<Image>();
                if (image != null && image.enabled && image.sprite != null)
                    line.Append(" Image=").Append(image.sprite.name).Append(ColorNote(image.color));
                if (line.Length > 0) sb.Append(PathOf(g)).Append(' ').Append(line).Append('\n');
            }
            return sb.ToString();
        }

        static string ColorNote(Color c) => c == Color.white ? "" : " color=" + c;
    }
}
