// Stand-in for the Unity player and the person in front of it: runs frames of 0.02 s game time, reads commands
// (press / click / type / wait / quit) and prints every on-screen text that changed as `[Path/To/Text] text`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public class ConsolePlayer
    {
        public static ConsolePlayer Current { get; private set; }
        public static int ErrorCount;
        public bool Quitted { get; internal set; }

        const int CommandFrames = 100;
        readonly TextWriter output;
        Dictionary<Component, (bool shown, string text)> printed = new Dictionary<Component, (bool, string)>(ReferenceEqualityComparer.Instance);

        public ConsolePlayer(TextWriter output)
        {
            this.output = output;
            Current = this;
            Engine.Output = output;
            Engine.Reset();
            ErrorCount = 0;
            Application.Reset();
            PlayerPrefs.Reload();
            Together.TGSDK.Reset();
            Input.Reset();
            Random.Reset();
            EventSystem._current = new EventSystem();
            EventSystem.pointerOverUI = false;
        }

        void Say(string line) { output.WriteLine(line); output.Flush(); }

        public void Load(string scene)
        {
            try
            {
                SceneManager.LoadScene(scene);
                RunFrames(CommandFrames);
                PrintTexts();
            }
            catch (Exception e) { Engine.Report(e); }
        }

        public void Run(TextReader input, string scene)
        {
            Load(scene);
            string line;
            while (!Quitted && (line = input.ReadLine()) != null) Command(line);
        }

        public void Command(string line)
        {
            try { Execute(line); }
            catch (Exception e) { Engine.Report(e); }
        }

        void Execute(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            string[] parts = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = parts[0];
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            string[] nameArg = rest.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            string name = nameArg.Length > 0 ? nameArg[0] : null;
            string arg = nameArg.Length > 1 ? nameArg[1].Trim() : null;
            int frames = CommandFrames;
            switch (verb)
            {
                case "press":
                    if (name == null) { Say("usage: press NAME [ARG]"); return; }
                    Press(name, arg);
                    break;
                case "click":
                    Click(name);
                    frames--;
                    break;
                case "type":
                    if (name == null) { Say("usage: type NAME TEXT"); return; }
                    InputField field = FindUi<InputField>(name);
                    if (field == null) Say("no input field: " + name);
                    else field.text = arg ?? "";
                    break;
                case "wait":
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) || s < 0f)
                    {
                        Say("bad wait: " + rest);
                        return;
                    }
                    frames = (int)Math.Round(s / Engine.DeltaTime);
                    break;
                case "quit":
                    Quitted = true;
                    return;
                default:
                    Say("unknown command: " + line);
                    return;
            }
            RunFrames(frames);
            PrintTexts();
        }

        void RunFrames(int n)
        {
            for (int i = 0; i < n && !Quitted; i++)
            {
                Engine.SleepIfHttpPending();
                Engine.RunFrame();
            }
        }

        // ---- press / click / type ----
        T FindUi<T>(string name) where T : Component
        {
            List<(T c, bool exact)> found = Candidates<T>(name);
            if (found.Count == 0) return null;
            if (typeof(Selectable).IsAssignableFrom(typeof(T)))
            {
                // a tap reaches the uncovered one first
                foreach ((T c, bool exact) f in found) if (Interactable((Selectable)(Component)f.c) && !Blocked(f.c.gameObject)) return f.c;
                foreach ((T c, bool exact) f in found) if (Interactable((Selectable)(Component)f.c)) return f.c;
            }
            return found[0].c;
        }

        List<(T c, bool exact)> Candidates<T>(string name) where T : Component
        {
            List<(T c, bool exact)> all = new List<(T, bool)>();
            foreach (GameObject g in Engine.AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                T c = g.GetComponent<T>();
                if (c is null || !Engine.PathMatches(g, name, out bool exact)) continue;
                all.Add((c, exact));
            }
            if (all.Exists(x => x.exact)) all.RemoveAll(x => !x.exact);
            return all;
        }

        static bool Interactable(Selectable s)
        {
            // Checks only the Selectable's own flags, unlike Unity's IsInteractable, which is also
            // false under a parent CanvasGroup whose interactable is off.
            if (!s.interactable || !s.enabled) return false;
            return true;
        }

        static bool IsBlockingPanel(GameObject g)
        {
            if (!g.activeInHierarchy) return false;
            CanvasGroup cg = g.GetComponent<CanvasGroup>();
            return cg != null && cg.enabled && cg.blocksRaycasts && cg.alpha > 0f;
        }

        static bool IsDescendant(GameObject g, GameObject ancestor)
        {
            for (Transform t = g._transform; !(t is null); t = t._parent) if (ReferenceEquals(t.go, ancestor)) return true;
            return false;
        }

        // A blocking panel drawn after the button (hierarchy pre-order), which is not the button's ancestor or descendant.
        static bool Blocked(GameObject button)
        {
            List<GameObject> all = Engine.AllObjects();
            int index = all.IndexOf(button);
            // Decides by hierarchy order and CanvasGroup flags alone, unlike Unity, where a
            // raycast at the pointer finds the topmost raycast target, so a panel elsewhere on
            // screen does not block.
            for (int j = index + 1; j < all.Count; j++)
                if (IsBlockingPanel(all[j]) && !IsDescendant(all[j], button)) return true;
            return false;
        }

        void Press(string name, string arg)
        {
            Button button = FindUi<Button>(name);
            if (button == null) { Say("no button: " + name); return; }
            if (!Interactable(button)) { Say("not interactable: " + name); return; }
            if (Blocked(button.gameObject)) { Say("blocked"); return; }
            try { button.onClick.InvokeWith(arg != null, arg); }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                Say("bad argument: " + (arg ?? e.Message));
            }
            catch (Exception e) { Engine.Report(e); }
        }

        void Click(string name)
        {
            EventSystem.pointerOverUI = false;
            if (name != null)
            {
                GameObject g = Engine.FindByName(name, true);
                if (g is null) { Say("no object: " + name); }
                else Input._mousePosition = g.transform.position;
            }
            else
            {
                // Marks the pointer as over UI whenever any blocking panel is active anywhere,
                // unlike Unity, where that depends on what lies under the pointer.
                foreach (GameObject g in Engine.AllObjects())
                    if (IsBlockingPanel(g)) { EventSystem.pointerOverUI = true; break; }
            }
            Input.downFrame = Engine.frame + 1;
            RunFrames(1);
            EventSystem.pointerOverUI = false;
        }

        // ---- output ----
        void PrintTexts()
        {
            Dictionary<Component, (bool shown, string text)> now = new Dictionary<Component, (bool, string)>(ReferenceEqualityComparer.Instance);
            foreach (GameObject g in Engine.AllObjects())
            {
                foreach (Component c in g.components.ToArray())
                {
                    string text;
                    if (c is Text t) text = t.text;
                    else if (c is TextMesh tm) text = tm.text;
                    else continue;
                    text = (text ?? "").Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\\n");
                    bool shown = g.activeInHierarchy && !c.destroyed;
                    printed.TryGetValue(c, out (bool shown, string text) before);
                    if (shown && (!before.shown || before.text != text)) Say("[" + Engine.PathOf(g) + "] " + text);
                    now[c] = (shown, text);
                }
            }
            printed = now;
        }
    }
}
