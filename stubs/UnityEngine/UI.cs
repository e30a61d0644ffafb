// Stand-in for Unity's UI: UnityEngine.Events (UnityEvent, UnityAction, plus AddPersistentListener so scenes built in
// code can bind handlers by name, as a scene file would), UnityEngine.EventSystems (EventSystem) and
// UnityEngine.UI (Text, Image, Button, Toggle, InputField, layout groups). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// Imitates Unity's events and UI widgets as plain data. Persistent listeners are resolved by
    /// reflection and run before code listeners, and no widget draws or lays anything out.
    /// </summary>
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal sealed class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
        }
        internal List<PersistentCall> persistent = new List<PersistentCall>();

        // Stand-in only: binds target's public method by name; ARG from the console player (or `argument`) goes to
        // a single parameter of type string, int, float, bool or an enum (by name).
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            if (target is null || FindMethods(target, methodName).Count == 0)
            {
                ConsolePlayer.ErrorCount++;
                Engine.Print("error: AddPersistentListener: no public method " + methodName + " on " + (target is null ? "null" : target.GetType().Name));
                return;
            }
            persistent.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        internal UnityEventBase CloneRemapped(Func<object, object> remap)
        {
            UnityEventBase e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall p in persistent)
                e.persistent.Add(new PersistentCall { target = (Object)remap(p.target), methodName = p.methodName, argument = p.argument });
            return e;
        }

        static List<MethodInfo> FindMethods(Object target, string name)
        {
            List<MethodInfo> list = new List<MethodInfo>();
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                if (m.Name == name && m.GetParameters().Length <= 1) list.Add(m);
            return list;
        }

        internal static object Convert(object value, Type t)
        {
            if (value == null || t.IsInstanceOfType(value)) return value;
            string s = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            if (t == typeof(string)) return s;
            if (t == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(bool)) return s == "1" || (s != "0" && bool.Parse(s));
            if (t.IsEnum)
            {
                if (Enum.IsDefined(t, s)) return Enum.Parse(t, s);
                throw new FormatException("no " + t.Name + " named " + s);
            }
            return System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }

        // Resolves every persistent call first (so a bad argument calls nothing), then calls them.
        internal void InvokePersistent(bool hasArg, object arg)
        {
            List<(Object target, MethodInfo m, object[] args)> calls = new List<(Object, MethodInfo, object[])>();
            foreach (PersistentCall p in persistent)
            {
                if (p.target == null) continue;
                object value = hasArg ? arg : p.argument;
                bool give = hasArg || p.argument != null;
                List<MethodInfo> ms = FindMethods(p.target, p.methodName);
                MethodInfo one = ms.Find(m => m.GetParameters().Length == 1);
                MethodInfo zero = ms.Find(m => m.GetParameters().Length == 0);
                if (give && one != null)
                    calls.Add((p.target, one, new[] { Convert(value, one.GetParameters()[0].ParameterType) }));
                else if (zero != null) calls.Add((p.target, zero, null));
                else if (one != null)
                {
                    Type pt = one.GetParameters()[0].ParameterType;
                    calls.Add((p.target, one, new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null }));
                }
            }
            foreach ((Object target, MethodInfo m, object[] args) c in calls)
                c.m.Invoke(c.target, BindingFlags.DoNotWrapExceptions, null, c.args, null);
        }

        internal abstract void InvokeWith(bool hasArg, object arg);
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        internal override void InvokeWith(bool hasArg, object arg)
        {
            InvokePersistent(hasArg, arg);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        internal static EventSystem _current;
        internal static bool pointerOverUI;
        /// <summary>
        /// With no EventSystem present, this stub makes one with new, whereas Unity's
        /// EventSystem.current is null then.
        /// </summary>
        public static EventSystem current { get { return _current ?? (_current = new EventSystem()); } }
        public bool IsPointerOverGameObject() { return pointerOverUI; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        string _text = "";
        public virtual string text { get { return _text; } set { _text = value; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        bool _isOn;
        public bool isOn
        {
            get { return _isOn; }
            // Setting isOn only stores the value, while Unity's Toggle also raises onValueChanged,
            // which this stub does not have.
            set { if (_isOn == value) return; _isOn = value; }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public abstract class LayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// The body is empty, so children are not laid out, whereas Unity's layout groups position
        /// their children.
        /// </summary>
        public void SetLayoutVertical() { }
    }

    public class HorizontalLayoutGroup : LayoutGroup
    {
        public void SetLayoutHorizontal() { }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
    }
}

namespace UnityEngine
{
    public class RectOffset
    {
        public int top, bottom;
    }
}
