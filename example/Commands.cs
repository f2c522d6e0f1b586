// Typed input: one line is one action of a person at the window (see README.md). Each runs at least one frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VideoHopExample
{
    public partial class Session
    {
        /// <summary>
        /// Every drag first puts the mouse here, so the path of each drag is the same offset from
        /// one known point, whatever the mouse did before.
        /// </summary>
        public static readonly Vector2 DragStart = new Vector2(500, 500);
        /// <summary>
        /// A drag's movement is split into this many equal moves, one frame each; for a delta of
        /// (120,80) the pointer passes (524,516), (548,532), … and ends at (620,580).
        /// </summary>
        const int DragSteps = 5;
        /// <summary>
        /// hovered is the object last sent pointer enter, so the next Hover can send it exit;
        /// pressed is the object that took pointer down (or its click handler, or the object
        /// itself), which gets pointer up and decides whether a release clicks.
        /// </summary>
        GameObject hovered, pressed;
        /// <summary>
        /// The event data made by Press, kept so Release and Drag continue the same gesture instead
        /// of starting a new one.
        /// </summary>
        PointerEventData press;

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// v == 0 is also true for -0, which is replaced by 0 so it prints "0" and not "-0"; at
        /// most three decimals, with '.' in any culture, e.g. 1.23456 gives "1.235" and 2 gives
        /// "2".
        /// </summary>
        static string F(float v) { return (v == 0 ? 0f : v).ToString("0.###", Inv); }
        /// <summary>
        /// Parses with '.' as the decimal point in every culture; NumberStyles.Float does not allow
        /// thousands separators, so "1,5" fails rather than becoming 15.
        /// </summary>
        static bool Num(string s, out float v) { return float.TryParse(s, NumberStyles.Float, Inv, out v); }

        void Execute(string line)
        {
            var tokens = Tokenize(line);
            // Blank lines and lines whose first word starts with # do nothing, not even a frame.
            if (tokens.Count == 0 || tokens[0].StartsWith("#")) return;
            string cmd = tokens[0].ToLowerInvariant();
            var args = tokens.Skip(1).ToList();
            // all is every argument after the command joined again; most leaves out the last one,
            // for commands whose last word is a number or keyword; with no arguments both are
            // empty.
            string all = string.Join(" ", args), most = string.Join(" ", args.Take(args.Count - 1));
            float v = 0, dx, dy;
            // True only with a name and a number after it, e.g. "slide Volume 0.5" gives v = 0.5;
            // a single argument never counts as a number.
            bool number = args.Count > 1 && Num(args[args.Count - 1], out v);
            GameObject go;
            switch (cmd)
            {
                case "quit": Quit = true; return;
                case "wait": if (args.Count == 1 && Num(args[0], out v)) PlayerLoop.Run(v); else Usage("wait SECONDS"); return;
                case "show": if ((go = Find(all)) != null) Console.WriteLine(Describe(go, all)); else if (!Special(all)) Console.WriteLine("No object named: " + all); return;
                // With no name the whole scene is listed from Scene.Root.
                case "list": if (Need(go = args.Count == 0 ? Scene.Root : Find(all), all)) List(go.transform, 0); return;
                case "click":
                    // A trailing "right" means a right click only when the full text names no
                    // object, so an object really named "Play right" still gets a left click;
                    // "click Play right" otherwise right-clicks "Play".
                    bool right = (go = Find(all)) == null && args.Count > 1 && args[args.Count - 1].ToLowerInvariant() == "right";
                    if (right) go = Find(most);
                    if (Need(go, all)) Click(go, right);
                    break;
                case "press": if (Need(go = Find(all), all)) Press(go, PointerEventData.InputButton.Left); break;
                // With no name, the release goes to whatever the last press hit.
                case "release": if (Need(go = args.Count == 0 ? pressed : Find(all), all)) Release(go); break;
                case "hover": if (Need(go = Find(all), all)) Hover(go); break;
                case "leave": if (Need(go = Find(all), all)) Leave(go); break;
                case "drag":
                    // "drag NAME DX DY": the last two words are the pointer's movement in pixels,
                    // the words before them the object.
                    if (args.Count >= 3 && Num(args[args.Count - 2], out dx) && Num(args[args.Count - 1], out dy))
                    {
                        string n = string.Join(" ", args.Take(args.Count - 2));
                        if (Need(go = Find(n), n)) Drag(go, null, new Vector2(dx, dy));
                        break;
                    }
                    // "drag NAME nothing" ends the drag over no UI element; if NAME is not found
                    // this falls through to the from/to form below.
                    if (args.Count >= 2 && args[args.Count - 1] == "nothing" && (go = Find(most)) != null)
                    {
                        Drag(go, null, new Vector2(120, 80), true);
                        break;
                    }
                    GameObject to = null;
                    go = null;
                    // Tries each split of the words into a source and a target, shortest source
                    // first, and stops at the first split where both are found; "drag A B C" tries
                    // "A" to "B C", then "A B" to "C".
                    for (int i = 1; i < args.Count && to == null; i++) to = (go = Find(string.Join(" ", args.Take(i)))) == null ? null : Find(string.Join(" ", args.Skip(i)));
                    if (to == null) Console.WriteLine("No objects to drag from and to: " + all);
                    else Drag(go, to, new Vector2(120, 80));
                    break;
                case "scroll": case "choose": case "slide":
                    if (!number) { Usage(cmd + " NAME NUMBER"); return; }
                    if (!Need(go = Find(most), most)) break;
                    // choose casts the number to int, which drops the fraction, so 2.9 selects
                    // index 2.
                    if (cmd == "scroll") Scroll(go, v); else if (cmd == "choose") Choose(go, (int)v); else Slide(go, v);
                    break;
                case "type":
                    int k = args.Count;
                    // Looks for the longest leading run of words that names an object; the for
                    // loop's k-- also runs after the match, so k ends one below the match's word
                    // count and Skip(k + 1) takes exactly the words after the name, e.g. "type
                    // Address hello world" types "hello world".
                    for (go = null; k >= 1 && go == null; k--) go = Find(string.Join(" ", args.Take(k)));
                    if (Need(go, all)) TypeText(go, string.Join(" ", args.Skip(k + 1)));
                    break;
                case "key":
                    KeyCode key;
                    // The key name is matched case-insensitively against Unity's KeyCode names.
                    if (args.Count != 2 || !Enum.TryParse(args[0], true, out key) || (args[1] != "down" && args[1] != "up")) { Usage("key KEYCODE down|up"); return; }
                    Input.SetKey(key, args[1] == "down");
                    break;
                case "focus":
                    if (args.Count != 1 || (args[0] != "on" && args[0] != "off")) { Usage("focus on|off"); return; }
                    PlayerLoop.SendApplicationFocus(args[0] == "on");
                    break;
                default:
                    Console.WriteLine("Unknown command: " + tokens[0] + " (click, press, release, hover, leave, drag, scroll, type, choose, slide, key, focus, wait, show, list, quit)");
                    return;
            }
            // Commands that end with return (quit, wait, show, list, usage and unknown-command
            // messages) skip this frame; wait hands its time to PlayerLoop.Run instead.
            PlayerLoop.Frame();
        }

        static void Usage(string usage) { Console.WriteLine("Usage: " + usage); }

        /// <summary>
        /// Returns true for an inactive object as well: it only warns, and the command still acts
        /// on it.
        /// </summary>
        bool Need(GameObject go, string name)
        {
            // name is the text the user typed, so the message repeats their spelling.
            if (go == null) { Console.WriteLine("No object named: " + name); return false; }
            if (!go.activeInHierarchy) Console.WriteLine(go.name + " is not active");
            return true;
        }

        // Words separated by spaces; "double quotes" keep spaces in one word.
        static List<string> Tokenize(string line)
        {
            // A null line gives no words, which Execute treats like a blank line.
            var list = new List<string>();
            if (line == null) return list;
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line)
            {
                // A quote only toggles quoting and is not kept, but it marks the word as begun, so
                // "" yields an empty word and ab"c d"e yields the single word abc de; an unclosed
                // quote keeps the rest of the line in one word.
                if (c == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(c) && !quoted) { if (any) list.Add(sb.ToString()); sb.Clear(); any = false; }
                else { sb.Append(c); any = true; }
            }
            // Adds the last word, which no following space ended.
            if (any) list.Add(sb.ToString());
            return list;
        }

        #region Pointer
        /// <summary>
        /// Fresh event data at the current mouse position whose raycast reports go as hit, since no
        /// real raycast is done; eligibleForClick starts true so a later release may click.
        /// </summary>
        PointerEventData Pointer(GameObject go, PointerEventData.InputButton button)
        {
            var es = EventSystem.current;
            Vector2 pos = Input.mousePosition;
            return new PointerEventData(es)
            {
                position = pos, button = button, pointerEnter = go,
                pointerCurrentRaycast = new RaycastResult { gameObject = go, screenPosition = pos }, eligibleForClick = true
            };
        }

        // The pointer moves onto go: exit for what it was over, enter for go.
        void Hover(GameObject go)
        {
            // Hovering the object already hovered sends nothing; Hover(null) sends only the exit
            // and clears hovered.
            if (hovered == go) return;
            if (hovered != null) ExecuteEvents.ExecuteHierarchy(hovered, Pointer(hovered, PointerEventData.InputButton.Left), ExecuteEvents.pointerExitHandler);
            hovered = go;
            if (go != null) ExecuteEvents.ExecuteHierarchy(go, Pointer(go, PointerEventData.InputButton.Left), ExecuteEvents.pointerEnterHandler);
        }

        void Leave(GameObject go)
        {
            // Exit is sent even when go is not the hovered object, but hovered is cleared only
            // when it is.
            ExecuteEvents.ExecuteHierarchy(go, Pointer(go, PointerEventData.InputButton.Left), ExecuteEvents.pointerExitHandler);
            if (hovered == go) hovered = null;
        }

        void Press(GameObject go, PointerEventData.InputButton button)
        {
            Hover(go);
            press = Pointer(go, button);
            // ExecuteHierarchy returns the ancestor (or go) that handled pointer down, or null;
            // failing that, the object that would handle a click is taken, and failing both, go
            // itself, so pressed is never null after a press.
            pressed = ExecuteEvents.ExecuteHierarchy(go, press, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) ?? go;
        }

        // Up to what was pressed, and a click when released over it (as Unity's input module does).
        void Release(GameObject go)
        {
            // A release with no press before it gets fresh data and goes to go itself.
            var data = press ?? Pointer(go, PointerEventData.InputButton.Left);
            var target = pressed ?? go;
            // The pointer is now over the object where it is released, which may differ from the
            // pressed one.
            data.pointerEnter = go;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = go, screenPosition = data.position };
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerUpHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            // Click only if the object that handles clicks where the pointer is released is the
            // pressed one (or nothing was pressed) and the gesture has not become a drag; pressing
            // A and releasing over B sends pointer up to A and no click.
            if (clickHandler != null && (clickHandler == target || pressed == null) && data.eligibleForClick)
                ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);
            // Cleared so the next release or press starts a new gesture.
            press = null; pressed = null;
        }

        void Click(GameObject go, bool right)
        {
            Press(go, right ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left);
            // One frame between down and up, so Update code sees the button held.
            PlayerLoop.Frame();
            Release(go);
        }

        // Press, potential drag, steps (a frame each) from DragStart, the drag begun once the pointer has moved the event
        // system's pixelDragThreshold, then a drop on the object under the pointer and end drag (else a release there);
        // overNothing: no UI element is under the pointer at the end (no drop, pointerEnter null).
        void Drag(GameObject go, GameObject target, Vector2 delta, bool overNothing = false)
        {
            Input.mousePosition = DragStart;
            Press(go, PointerEventData.InputButton.Left);
            // The same object as press, so the drag keeps the pressed state and changes made here
            // stay with the gesture.
            var data = press;
            // The object that receives drag events is the nearest one up from go that handles
            // drag, not necessarily go.
            var dragObject = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            // Taken before any drag handler runs, since handlers may move go under another parent
            // during the drag.
            Transform startParent = go.transform.parent;
            // Without an event system the threshold is 0, so the first step already begins the
            // drag.
            int threshold = EventSystem.current != null ? EventSystem.current.pixelDragThreshold : 0;
            ExecuteEvents.Execute(dragObject, data, ExecuteEvents.initializePotentialDrag);
            for (int i = 1; i <= DragSteps; i++)
            {
                PlayerLoop.Frame();
                Vector2 p = DragStart + delta * i / DragSteps;
                Input.mousePosition = p;
                data.position = p;
                // Squared lengths are compared; with a threshold of 10 and a delta of (120,80),
                // the first step is at (24,16), 832 ≥ 100, so the drag begins there; a delta of
                // (5,0) never reaches 10 and ends as a plain press and release.
                if (!data.dragging && (p - DragStart).sqrMagnitude >= threshold * threshold)
                {
                    ExecuteEvents.Execute(dragObject, data, ExecuteEvents.beginDragHandler);
                    data.dragging = true;
                    // Once dragging, the gesture is no longer a click.
                    data.eligibleForClick = false;
                }
                if (data.dragging) ExecuteEvents.Execute(dragObject, data, ExecuteEvents.dragHandler);
            }
            // Never moved far enough: released over the target (or go itself), which may click as
            // a normal release does, and that object is left hovered.
            if (!data.dragging)
            {
                Release(target ?? go);
                Hover(target ?? go);
                return;
            }
            // What is under the pointer at the end: the target, else what the dragged object covers when it no longer
            // blocks raycasts (its old parent), else the object itself
            var under = overNothing ? null : target ?? (BlocksRaycasts(go) ? go : (startParent != null ? startParent.gameObject : go));
            // Handlers that read pointerEnter or the raycast at the end see what is under the
            // pointer, not what was pressed.
            data.pointerEnter = under;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = under, screenPosition = data.position };
            // Pointer up goes to the pressed object, as in Release, before the drop and the end of
            // the drag.
            ExecuteEvents.Execute(pressed ?? go, data, ExecuteEvents.pointerUpHandler);
            // The drop climbs from the object under the pointer to the first one that handles
            // drops.
            if (under != null) ExecuteEvents.ExecuteHierarchy(under, data, ExecuteEvents.dropHandler);
            ExecuteEvents.Execute(dragObject, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            press = null; pressed = null;
            // With nothing under the pointer this sends exit to the last hovered object and leaves
            // nothing hovered.
            Hover(under);
        }

        static bool BlocksRaycasts(GameObject go)
        {
            // Walks from go up to the root; any CanvasGroup on the way with blocksRaycasts off
            // makes the result false, and with none found it is true.
            for (var t = go.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && !g.blocksRaycasts) return false;
            }
            return true;
        }

        void Scroll(GameObject go, float dy)
        {
            Hover(go);
            var data = Pointer(go, PointerEventData.InputButton.Left);
            data.scrollDelta = new Vector2(0, dy);
            // Sent up the hierarchy, so scrolling over an item inside a scroll view reaches the
            // handler on a parent.
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.scrollHandler);
        }
        #endregion

        #region Values
        // Types into an input field: selects it, sets the text, ends the edit.
        void TypeText(GameObject go, string text)
        {
            var f = go.GetComponent<InputField>();
            if (f == null) { Console.WriteLine(go.name + " is not an input field"); return; }
            // Selected first, as a click on it would be, so the field is the selected object
            // during and after the edit.
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(go);
            f.ActivateInputField();
            // The text is set while the field is being edited, so the end of the edit reports it.
            f.text = text;
            // Enter ends the edit (onEndEdit once); the field stays selected, no longer focused
            f.DeactivateInputField();
        }

        void Choose(GameObject go, int index)
        {
            var d = go.GetComponent<Dropdown>();
            if (d == null) { Console.WriteLine(go.name + " is not a dropdown"); return; }
            d.value = index;
        }

        void Slide(GameObject go, float value)
        {
            var s = go.GetComponent<Slider>();
            // A Slider is used when present, a Scrollbar only otherwise.
            if (s != null) { s.value = value; return; }
            var sb = go.GetComponent<Scrollbar>();
            if (sb != null) { sb.value = value; return; }
            Console.WriteLine(go.name + " is not a slider");
        }
        #endregion

        #region Show
        // What the object shows: active, text, value, alpha, texture, and whatever else it has.
        public string Describe(GameObject go, string label = null)
        {
            var p = new List<string> { "active=" + go.activeInHierarchy };
            var text = go.GetComponent<Text>();
            var input = go.GetComponent<InputField>();
            var dropdown = go.GetComponent<Dropdown>();
            var selectable = go.GetComponent<Selectable>();
            // Text comes from the first of these that exists: a Text, an InputField's text, the
            // dropdown's selected option, or the first direct child with a Text (such as a
            // button's label).
            if (text != null) p.Add("text=" + Q(text.text));
            else if (input != null) p.Add("text=" + Q(input.text));
            else if (dropdown != null) p.Add("text=" + Q(dropdown.options.Count > 0 ? dropdown.options[Math.Clamp(dropdown.value, 0, dropdown.options.Count - 1)].text : ""));
            else if (selectable != null)
            {
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    var label2 = go.transform.GetChild(i).GetComponent<Text>();
                    if (label2 != null) { p.Add("text=" + Q(label2.text)); break; }
                }
            }
            var slider = go.GetComponent<Slider>();
            var toggle = go.GetComponent<Toggle>();
            // Only one value is shown, taken in this order: slider, toggle, dropdown, scrollbar.
            if (slider != null) p.Add("value=" + F(slider.value) + " max=" + F(slider.maxValue));
            else if (toggle != null) p.Add("value=" + toggle.isOn);
            else if (dropdown != null) p.Add("value=" + dropdown.value);
            else if (go.GetComponent<Scrollbar>() != null) p.Add("value=" + F(go.GetComponent<Scrollbar>().value));
            if (selectable != null) p.Add("interactable=" + selectable.interactable);
            var group = go.GetComponent<CanvasGroup>();
            var graphic = go.GetComponent<Graphic>();
            if (group != null || graphic != null)
                p.Add("alpha=" + F((group != null ? group.alpha : 1f) * (graphic != null ? graphic.color.a * graphic.canvasRenderer.GetAlpha() : 1f)));
            if (graphic is Image)
            {
                var img = (Image)graphic;
                // The renderer's color is multiplied in, so a tint applied through the canvas
                // renderer shows in the printed color.
                Color c = img.color * img.canvasRenderer.GetColor();
                p.Add("color=" + ColorUtility(c));
                p.Add("sprite=" + Name(img.sprite));
            }
            if (graphic is RawImage || graphic is DisplayUGUI) p.Add("texture=" + Name(graphic.mainTexture));
            var vph = go.GetComponent<VideoPanelHandler>();
            if (vph != null) p.Add("file=" + (vph.filePath == null ? "none" : Q(vph.filePath)));
            var mp = go.GetComponent<MediaPlayer>();
            if (mp != null)
                p.Add("time=" + F(mp.Control.GetCurrentTimeMs()) + " duration=" + F(mp.Info.GetDuration()) + " playing=" + mp.Control.IsPlaying() +
                      " rate=" + F(mp.Control.GetPlaybackRate()) + " volume=" + F(mp.Control.GetVolume()));
            var es = go.GetComponent<EventSystem>();
            if (es != null) p.Add("dragThreshold=" + es.pixelDragThreshold);
            var fb = go.GetComponent<FileBrowserHandler>();
            if (fb != null) p.Add("enabled=" + fb.enabled);
            var rt = go.GetComponent<RectTransform>();
            if (rt != null)
            {
                // Stretched anchors with offsets print the offsets; otherwise the position is
                // printed when not zero, and the size only with point anchors and a size other
                // than 100×100.
                if (rt.anchorMin != rt.anchorMax && (rt.offsetMin != Vector2.zero || rt.offsetMax != Vector2.zero))
                    p.Add("offsetMin=" + V(rt.offsetMin) + " offsetMax=" + V(rt.offsetMax));
                else
                {
                    if (rt.anchoredPosition != Vector2.zero) p.Add("pos=" + V(rt.anchoredPosition));
                    if (rt.anchorMin == rt.anchorMax && rt.sizeDelta != new Vector2(100, 100)) p.Add("size=" + V(rt.sizeDelta));
                }
                if (rt.localScale != Vector3.one) p.Add("scale=" + V(rt.localScale));
                // eulerAngles is the world rotation, so a rotated parent shows here too.
                if (rt.eulerAngles != Vector3.zero) p.Add("rotation=" + V(rt.eulerAngles));
            }
            // label lets the line start with what the user typed, e.g. "Button#1", instead of the
            // object's own name.
            return (label ?? go.name) + ": " + string.Join(" ", p);
        }

        // Pseudo objects: the cursor and the screen.
        bool Special(string name)
        {
            // Reached only when no object has that name; names are matched without regard to case.
            switch (name.ToLowerInvariant())
            {
                case "cursor": Console.WriteLine("cursor: texture=" + Name(Cursor.current)); return true;
                case "screen":
                    Console.WriteLine("screen: width=" + Screen.width + " height=" + Screen.height + " fullScreen=" + Screen.fullScreen + " sleepTimeout=" + Screen.sleepTimeout);
                    return true;
                case "selected":
                    var es = EventSystem.current;
                    Console.WriteLine("selected: " + (es == null || es.currentSelectedGameObject == null ? "none" : es.currentSelectedGameObject.name));
                    return true;
            }
            return false;
        }

        void List(Transform t, int depth)
        {
            // activeSelf is the object's own flag, so children of an inactive object are printed
            // without the marker.
            Console.WriteLine(new string(' ', depth * 2) + t.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
            // Depth first, indented two spaces per level.
            for (int i = 0; i < t.childCount; i++) List(t.GetChild(i), depth + 1);
        }

        /// <summary>
        /// Backslashes are escaped first so the escapes added for quotes are not doubled; a"b
        /// prints as "a\"b", and null prints as "".
        /// </summary>
        static string Q(string s) { return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\""; }
        static string Name(UnityEngine.Object o) { return o == null ? "none" : Q(o.name); }
        static string V(Vector2 v) { return "(" + F(v.x) + "," + F(v.y) + ")"; }
        static string V(Vector3 v) { return "(" + F(v.x) + "," + F(v.y) + "," + F(v.z) + ")"; }
        static string ColorUtility(Color c)
        {
            // Each channel is clamped to 0..1 and scaled to 0..255; Math.Round rounds halves to
            // even, so 0.5 gives 127.5 and then 128; the result reads #RRGGBBAA.
            Func<float, string> h = x => ((int)Math.Round(Math.Clamp(x, 0f, 1f) * 255)).ToString("X2");
            return "#" + h(c.r) + h(c.g) + h(c.b) + h(c.a);
        }
        #endregion

        static void SetStatic(Type t, string field, object value)
        {
            // Finds the static field by name, public or not, and sets it; a name with no such
            // field makes GetField return null and the call throw.
            t.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }
    }
}
