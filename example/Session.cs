// One run of VideoHOP as the host (Unity) does it: command line -> host state and settings, the scene, then typed input.
// Tests use it directly: new Session(args), Do(line) per input line (returns what it printed), Find/Get for objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

namespace VideoHopExample
{
    public partial class Session
    {
        public readonly Settings Settings;
        public readonly Scene Scene;
        public bool Quit { get; private set; }

        public Session(params string[] args)
        {
            Settings = ParseArgs(args);
            PlayerLoop.Reset();
            ResetStatics();
            // The process's command line as the program reads it (CommandLineUtility)
            SetStatic(typeof(CommandLineUtility), "commandLineArguments", new[] { "VideoHOP" }.Concat(args).ToArray());
            Settings.UpdateUrl = NullIfEmpty(CommandLineUtility.GetFlagValue("updateurl"));
            Settings.MediaServer = NullIfEmpty(CommandLineUtility.GetFlagValue("mediaserver"));
            Application.platform = Settings.Platform;
            Screen.fullScreen = Settings.FullScreen; // the player's launch option, before the scene starts
            WebCamTexture.devices = Settings.Webcams.Select(n => new WebCamDevice(n)).ToArray();
            Input.mousePosition = new Vector3(500, 500, 0);
            // A desktop user has a Documents folder, where FileBrowserHandler starts looking
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents"));
            Scene = Scene.Build(Settings);
            PlayerLoop.Frame(); // the first frame: Start, first Update
        }

        static string NullIfEmpty(string s) { return string.IsNullOrEmpty(s) ? null : s; }

        // --platform NAME, --webcam NAME (repeated), -screen-fullscreen 1 (Unity player's option); -updateurl/-mediaserver are read through CommandLineUtility.
        public static Settings ParseArgs(string[] args)
        {
            var s = new Settings();
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i].ToLowerInvariant();
                bool hasValue = i + 1 < args.Length;
                if ((a == "--platform" || a == "-platform") && hasValue)
                {
                    RuntimePlatform p;
                    if (!Enum.TryParse(args[++i], true, out p)) throw new ArgumentException("Unknown platform: " + args[i] + " (one of " + string.Join(", ", Enum.GetNames(typeof(RuntimePlatform))) + ")");
                    s.Platform = p;
                }
                else if ((a == "--webcam" || a == "-webcam") && hasValue) s.Webcams.Add(args[++i]);
                else if (a == "-screen-fullscreen" && hasValue) s.FullScreen = args[++i] == "1";
            }
            return s;
        }

        // A new run starts with the program's static fields as a fresh process has them (tests make several runs):
        // their values as first initialized, collections copied.
        static Dictionary<FieldInfo, object> initialStatics;

        static void ResetStatics()
        {
            if (initialStatics == null)
            {
                initialStatics = new Dictionary<FieldInfo, object>();
                foreach (var t in typeof(VideoPanelController).Assembly.GetTypes())
                {
                    if (t.IsGenericTypeDefinition || t.IsDefined(typeof(CompilerGeneratedAttribute), false) || t.IsEnum || t.IsInterface) continue;
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = Copy(f.GetValue(null));
                }
            }
            foreach (var kv in initialStatics) kv.Key.SetValue(null, Copy(kv.Value));
        }

        static object Copy(object v)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Array) return ((Array)v).Clone();
            var list = v as System.Collections.IList;
            if (list != null && v.GetType().GetConstructor(System.Type.EmptyTypes) != null)
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                foreach (var x in list) copy.Add(x);
                return copy;
            }
            return v;
        }

        // Runs typed input from Console.In until quit or its end (a file dialog reads its own line from Console.In).
        public void Run()
        {
            string line;
            while (!Quit && (line = Console.In.ReadLine()) != null) Do(line);
        }

        // Executes one line of input and returns what was printed meanwhile (it is printed as well).
        public string Do(string line)
        {
            var previous = Console.Out;
            var captured = new StringWriter();
            Console.SetOut(new Tee(previous, captured));
            try { Execute(line); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
            finally { Console.Out.Flush(); Console.SetOut(previous); }
            return captured.ToString();
        }

        class Tee : TextWriter
        {
            readonly TextWriter a, b;
            public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
            public override Encoding Encoding { get { return a.Encoding; } }
            public override void Write(char value) { a.Write(value); b.Write(value); }
            public override void Write(string value) { a.Write(value); b.Write(value); }
            public override void Write(char[] buffer, int index, int count) { a.Write(buffer, index, count); b.Write(buffer, index, count); }
            public override void Flush() { a.Flush(); b.Flush(); }
        }

        #region Finding objects
        // Every object of the scene (and any other root object), depth first.
        public IEnumerable<GameObject> All()
        {
            var roots = new List<GameObject> { Scene.Root };
            foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                var r = t.root;
                if (r != null && !roots.Contains(r.gameObject)) roots.Add(r.gameObject);
            }
            foreach (var r in roots) foreach (var g in Walk(r.transform)) yield return g;
        }

        static IEnumerable<GameObject> Walk(Transform t)
        {
            yield return t.gameObject;
            for (int i = 0; i < t.childCount; i++) foreach (var g in Walk(t.GetChild(i))) yield return g;
        }

        // NAME, NAME#N (the N-th object so named, from 0), NAME@TEXT (the one showing TEXT), and paths of those
        // separated by '/', where later parts name a direct child (or give its index). Of several objects with one
        // name, the first active one is taken.
        public GameObject Find(string spec)
        {
            if (string.IsNullOrWhiteSpace(spec)) return null;
            string[] parts = spec.Trim().Split('/');
            IEnumerable<GameObject> candidates = All();
            GameObject found = null;
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i].Trim();
                if (i > 0)
                {
                    var parent = found.transform;
                    int index;
                    if (int.TryParse(part, out index))
                    {
                        if (index < 0 || index >= parent.childCount) return null;
                        found = parent.GetChild(index).gameObject;
                        continue;
                    }
                    candidates = Enumerable.Range(0, parent.childCount).Select(c => parent.GetChild(c).gameObject);
                }
                found = Pick(candidates, part);
                if (found == null) return null;
            }
            return found;
        }

        static GameObject Pick(IEnumerable<GameObject> candidates, string part)
        {
            string name = part, text = null;
            int nth = -1, at = part.IndexOf('@'), hash = part.LastIndexOf('#');
            if (at > 0) { name = part.Substring(0, at); text = part.Substring(at + 1); }
            else if (hash > 0 && int.TryParse(part.Substring(hash + 1), out nth)) name = part.Substring(0, hash);
            var list = candidates.Where(g => g.name == name.Trim()).ToList();
            if (list.Count == 0) return null;
            if (nth >= 0) return nth < list.Count ? list[nth] : null;
            if (text != null)
            {
                var withText = list.Where(g => Texts(g).Any(s => s == text)).ToList();
                if (withText.Count == 0) withText = list.Where(g => Texts(g).Any(s => s.Contains(text))).ToList();
                list = withText;
                if (list.Count == 0) return null;
            }
            return list.FirstOrDefault(g => g.activeInHierarchy) ?? list[0];
        }

        static IEnumerable<string> Texts(GameObject g)
        {
            foreach (var t in g.GetComponentsInChildren<UnityEngine.UI.Text>(true)) yield return t.text;
            foreach (var f in g.GetComponentsInChildren<UnityEngine.UI.InputField>(true)) yield return f.text;
        }

        public T Get<T>(string spec) where T : Component
        {
            var go = Find(spec);
            return go == null ? null : go.GetComponent<T>();
        }
        #endregion
    }
}
