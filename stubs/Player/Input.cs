// Stand-in for the Unity player's user: the user's input and the screen as text. Lines, one command each, come from
// --input FILE (first) and from standard input; the frame loop runs them on its thread, between frames:
//   look               the open screens, standalone widgets and dialogs, each with its active objects as a tree of
//                      paths and what each shows; then the world objects that a tap can hit (those with a collider)
//   click PATH         NGUI's click on the object (UICamera.Click: press, select, release, click)
//   hold PATH SECONDS  a finger held on the object for SECONDS (UICamera.PressDown), then lifted (UICamera.Release:
//                      release, click); the next lines wait for it
//   type PATH TEXT     a tap on the UIInput, the keyboard types TEXT and submits it (UIInput.Type)
//   tap PATH           a touch on the world object's collider, where the main camera shows it (Input.Tap: began, ended)
//   drag PATH VALUE    a slider's thumb dragged to VALUE (0 to 1)
//   drag X1 Y1 X2 Y2   one finger moves over the screen from (X1, Y1) to (X2, Y2) in pixels (Input.Swipe: began, moved, ended)
//   pinch SCALE        two fingers about the screen's centre move apart (SCALE > 1, zoom in) or together (< 1, zoom out)
//   back               the device's back key (Input.PressKey(Escape): down, then up)
//   wait SECONDS       the frames run that long before the next line
// PATH: object names from the root object, '/'-separated; siblings that share a name are told apart by name[i]
// (i counts the siblings of that name, from 0). `look` prints the paths this way.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
    public static class Commands
    {
        static readonly ConcurrentQueue<string> s_Lines = new ConcurrentQueue<string>();
        static double s_ResumeAt;
        static GameObject s_Held;

        /// <summary>Queues the file's lines, then reads standard input on a thread of its own until it ends.</summary>
        public static void Start(string file)
        {
            if (file != null) foreach (var line in File.ReadAllLines(file)) s_Lines.Enqueue(line);
            new Thread(() => { string line; while ((line = Console.In.ReadLine()) != null) s_Lines.Enqueue(line); })
                { IsBackground = true, Name = "stdin" }.Start();
        }

        /// <summary>Runs the lines that are due at the given time (seconds since the start): up to the next wait.</summary>
        public static void RunDue(double now)
        {
            if (s_Held != null && now >= s_ResumeAt)
            {
                var held = s_Held;
                s_Held = null;
                UICamera.Release(held);
                Say("  released " + Path(held) + ": " + Shows(held));
            }
            while (now >= s_ResumeAt && s_Lines.TryDequeue(out var line))
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                try { Run(line, now); }
                catch (Exception e) { Say("  " + line + ": " + e); }
            }
        }

        static void Run(string line, double now)
        {
            var verb = line.Split(' ')[0];
            var rest = line.Substring(verb.Length).Trim();
            Say("> " + line);
            switch (verb)
            {
                case "wait":
                    if (!double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var s)) { Say("  wait SECONDS"); return; }
                    s_ResumeAt = now + s;
                    return;
                case "look": Look(); return;
                case "back": Input.PressKey(KeyCode.Escape); Say("  back key down, then up"); return;
                case "click":
                {
                    var go = Resolve(rest);
                    if (go == null) return;
                    // NGUI's raycast passes over a switched-off collider (a disabled button)
                    if (go.GetComponent<Collider>() is Collider off && !off.enabled) { Say("  its collider is off (disabled): nothing clicked"); return; }
                    Say(UICamera.Click(go) ? "  clicked " + Shows(go) : "  NGUI input is held back (" + UICamera.HeldBackFrom(go) + "): nothing clicked");
                    return;
                }
                case "hold":
                {
                    var cut = rest.LastIndexOf(' ');
                    if (cut < 0 || !double.TryParse(rest.Substring(cut + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out var secs)) { Say("  hold PATH SECONDS"); return; }
                    var go = Resolve(rest.Substring(0, cut));
                    if (go == null) return;
                    if (go.GetComponent<Collider>() is Collider off && !off.enabled) { Say("  its collider is off (disabled): nothing held"); return; }
                    if (!UICamera.PressDown(go)) { Say("  NGUI input is held back (" + UICamera.HeldBackFrom(go) + "): nothing held"); return; }
                    s_Held = go;
                    s_ResumeAt = now + secs;
                    Say("  pressed " + Shows(go) + "; held for " + secs + " s");
                    return;
                }
                case "type":
                {
                    // the path is the longest prefix of the rest that names an active object
                    var words = rest.Split(' ');
                    GameObject go = null;
                    var n = words.Length;
                    while (n > 0 && (go = Find(string.Join(" ", words.Take(n)))) == null) n--;
                    if (go == null) { Say("  no active object at the start of '" + rest + "'"); return; }
                    var text = string.Join(" ", words.Skip(n));
                    var input = go.GetComponent<UIInput>();
                    if (input == null) { Say("  " + Path(go) + " holds no UIInput"); return; }
                    if (!UICamera.Click(go)) { Say("  NGUI input is held back (" + UICamera.HeldBackFrom(go) + "): nothing typed"); return; }
                    input.Type(text);
                    Say("  typed and submitted; the input holds \"" + input.value + "\"");
                    return;
                }
                case "tap": Tap(rest); return;
                case "drag":
                {
                    var xy = rest.Split(' ');
                    if (xy.Length == 4 && xy.All(x => float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
                    {
                        var v = xy.Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                        Input.Swipe(new[] { new Vector2(v[0], v[1]) }, new[] { new Vector2(v[2], v[3]) }, 10);
                        Say("  drag from (" + v[0] + ", " + v[1] + ") to (" + v[2] + ", " + v[3] + ") over 10 frames");
                        return;
                    }

                    // a slider's thumb dragged to VALUE (0 to 1): the slider reports the values it passes, as NGUI does while dragging
                    var cut = rest.LastIndexOf(' ');
                    var go = Resolve(cut > 0 ? rest.Substring(0, cut) : rest);
                    if (go == null) return;
                    var slider = go.GetComponent<UISlider>();
                    if (slider == null || !float.TryParse(rest.Substring(cut + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out var to))
                    { Say("  drag takes a slider's PATH and a VALUE from 0 to 1"); return; }
                    var from = slider.value;
                    for (var i = 1; i <= 10; i++) slider.value = Mathf.Lerp(from, to, i / 10f);
                    Say("  dragged to " + Shows(go));
                    return;
                }
                case "pinch":
                {
                    var scale = float.Parse(rest, CultureInfo.InvariantCulture);
                    var c = new Vector2(Screen.width / 2f, Screen.height / 2f);
                    var d = new Vector2(Screen.height / 8f, 0);
                    Input.Swipe(new[] { c - d, c + d }, new[] { c - d * scale, c + d * scale }, 10);
                    Say("  pinch about (" + c.x + ", " + c.y + "), the fingers " + (scale > 1 ? "apart" : "together") + " by " + scale + " over 10 frames");
                    return;
                }
                default: Say("  unknown command (look, click PATH, hold PATH SECONDS, type PATH TEXT, tap PATH, drag PATH VALUE, drag X1 Y1 X2 Y2, pinch SCALE, back, wait SECONDS)"); return;
            }
        }

        static void Tap(string path)
        {
            var go = Resolve(path);
            if (go == null) return;
            var collider = go.GetComponent<Collider>();
            if (collider == null || !collider.enabled) collider = go.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.enabled);
            if (collider == null) { Say("  " + Path(go) + " carries no collider: nothing to tap"); return; }
            var cam = Camera.main;
            if (cam == null) { Say("  no main camera: nothing to tap"); return; }
            var p = cam.WorldToScreenPoint(collider.bounds.center);
            if (p.z <= 0 || p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height) { Say("  " + Path(collider.gameObject) + " is not in the main camera's view (" + Path(cam.gameObject) + ": " + p + "): nothing tapped"); return; }
            var hits = Physics.RaycastAll(cam.ScreenPointToRay(p));
            Input.Tap(new Vector2(p.x, p.y));
            Say("  tap at (" + p.x.ToString("0") + ", " + p.y.ToString("0") + "); the ray hits " +
                (hits.Length == 0 ? "nothing" : string.Join(", ", hits.Select(h => Path(h.collider.gameObject) + (h.collider.gameObject.tag != "Untagged" ? " (" + h.collider.gameObject.tag + ")" : "")))));
        }

        // ---- paths

        static Transform[] Children(Transform t) =>
            t != null ? Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray()
                      : Object.FindObjectsOfType<Transform>(true).Where(x => x.parent == null).ToArray();

        static string Segment(Transform t)
        {
            var same = Children(t.parent).Where(x => x.name == t.name).ToList();
            return same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name;
        }

        public static string Path(GameObject go)
        {
            var parts = new List<string>();
            for (var t = go.transform; t != null; t = t.parent) parts.Add(Segment(t));
            parts.Reverse();
            return string.Join("/", parts);
        }

        /// <summary>The active object at the path, or null.</summary>
        static GameObject Find(string path)
        {
            Transform at = null;
            foreach (var part in path.Split('/'))
            {
                var name = part;
                var index = 0;
                var b = part.LastIndexOf('[');
                if (b > 0 && part.EndsWith("]") && int.TryParse(part.Substring(b + 1, part.Length - b - 2), out var i)) { name = part.Substring(0, b); index = i; }
                var same = Children(at).Where(x => x.name == name).ToList();
                if (same.Count == 0 && b > 0) same = Children(at).Where(x => x.name == part).ToList(); // a name that holds brackets
                if (index >= same.Count) return null;
                at = same[index];
            }
            return at != null && at.gameObject.activeInHierarchy ? at.gameObject : null;
        }

        static GameObject Resolve(string path)
        {
            var go = path.Length > 0 ? Find(path) : null;
            if (go == null) Say("  no active object at '" + path + "'");
            return go;
        }

        // ---- look

        static void Look()
        {
            var shown = Object.FindObjectsOfType<MonoBehaviour>()
                .Where(c => c is QUATELOR.Screens.QUATELORScreen || c is UI.NStandalones.BaseStandaloneWidget ||
                            c is QUATELOR.Deprecated.Dialogs.QUATELORDialog || c is QUATELOR.Deprecated.Dialogs.IDialog ||
                            (c is QUATELOR.Popups.UIPopupSubSystem && c.gameObject.activeInHierarchy) ||
                            (c is UI.NStandalones.ContextMenuStandaloneWidget && (bool)c.GetType().GetField("_isShown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(c)))
                .ToList();
            var tops = shown.Where(c => !shown.Any(o => o != c && o.gameObject != c.gameObject && c.transform.IsChildOf(o.transform))).ToList();
            if (UICamera.HeldBack != null) Say("  (NGUI input is held back: " + UICamera.HeldBack + ")");
            if (tops.Count == 0) Say("  no screen is open");
            var done = new HashSet<GameObject>();
            var sb = new StringBuilder();
            foreach (var c in tops)
            {
                if (!done.Add(c.gameObject)) continue;
                var kind = c is QUATELOR.Screens.QUATELORScreen ? "screen" : c is UI.NStandalones.BaseStandaloneWidget || c is UI.NStandalones.ContextMenuStandaloneWidget ? "widget" : c is QUATELOR.Popups.UIPopupSubSystem ? "popup" : "dialog";
                sb.Append("  ").Append(kind).Append(' ').Append(c.GetType().Name).Append('\n');
                Tree(c.transform, 2, sb);
            }
            if (Camera.main is Camera main) sb.Append("  main camera ").Append(Path(main.gameObject)).Append(" at ").Append(main.transform.position).Append('\n');
            var world = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.GetComponentInParent<UIRoot>() == null).ToList();
            if (world.Count > 0)
            {
                sb.Append("  world objects with a collider (tap PATH)\n");
                foreach (var c in world.Take(60)) sb.Append("    ").Append(Path(c.gameObject)).Append(c.gameObject.tag != "Untagged" ? "  tag " + c.gameObject.tag : "").Append('\n');
                if (world.Count > 60) sb.Append("    ... ").Append(world.Count - 60).Append(" more\n");
            }
            foreach (var line in sb.ToString().Split('\n')) if (line.Length > 0) Say(line);
        }

        /// <summary>Appends the object and its active children, one a line, indented by depth; objects that show
        /// nothing and hold nothing that shows are left out. Returns whether anything was appended.</summary>
        static bool Tree(Transform t, int depth, StringBuilder sb)
        {
            var here = new StringBuilder();
            var shows = Shows(t.gameObject);
            foreach (var child in Children(t))
                if (child.gameObject.activeInHierarchy) Tree(child, depth + 1, here);
            if (shows.Length == 0 && here.Length == 0 && depth > 2) return false;
            sb.Append(' ', depth * 2).Append(Path(t.gameObject));
            if (shows.Length > 0) sb.Append("  ").Append(shows);
            sb.Append('\n').Append(here);
            return true;
        }

        /// <summary>What the object shows: a label's text, a sprite's or texture's name, a button enabled or not, a
        /// toggle's state, an input's value, a slider's or progress bar's value, a click handler.</summary>
        static string Shows(GameObject go)
        {
            var parts = new List<string>();
            foreach (var c in go.GetComponents<Component>())
                switch (c)
                {
                    case UIInput i: parts.Add("input \"" + Escape(i.value) + "\""); break;
                    case UILabel l when !string.IsNullOrEmpty(l.text): parts.Add("label \"" + Escape(l.text) + "\""); break;
                    case UISprite s when !string.IsNullOrEmpty(s.spriteName): parts.Add("sprite " + s.spriteName); break;
                    case UITexture x when x.mainTexture != null && !string.IsNullOrEmpty(x.mainTexture.name): parts.Add("texture " + x.mainTexture.name); break;
                    case UIButton b: parts.Add(b.isEnabled ? "button" : "button (disabled)"); break;
                    case UIToggle g: parts.Add("toggle " + (g.value ? "on" : "off")); break;
                    case UISlider sl: parts.Add("slider " + sl.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    case UIProgressBar p: parts.Add("progress " + p.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    case UIEventListener e when e.onClick != null || e.onPress != null: parts.Add("clickable"); break;
                    case UIEventTrigger _: parts.Add("clickable"); break;
                }
            // the tint of a sprite or texture of a corporation flag (a flag widget, the flag screen): the flag's colours
            foreach (var w in go.GetComponents<UIWidget>())
                if ((w is UISprite || w is UITexture) && w.color != Color.white && go.GetComponentsInParent<MonoBehaviour>(true).Any(m => m.GetType().Name.Contains("Flag")))
                    parts.Add("colour " + ((int)Math.Round(w.color.r * 255)).ToString("X2") + ((int)Math.Round(w.color.g * 255)).ToString("X2") + ((int)Math.Round(w.color.b * 255)).ToString("X2"));
            if (UICamera.RequiredTags.Count > 0 && UICamera.HeldBackFrom(go) == null && (go.transform.parent == null || UICamera.HeldBackFrom(go.transform.parent.gameObject) != null))
                parts.Add("takes input (tag " + string.Join(", ", UICamera.RequiredTags) + ")");
            return string.Join(", ", parts);
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\"");

        static void Say(string line) => Console.WriteLine("[input] " + line);
    }
}
