// Part of the engine's player stand-in: what a finger does on the screen (find an active object by
// name, tap it, type into it, set a control's value) and the screen as text. The Player and the
// tests act on the app through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class Host
    {
        private static IEnumerable<Transform> Active(Transform Transform)
        {
            if (!Transform.gameObject.activeInHierarchy || Transform.gameObject.hideFlags.HasFlag(HideFlags.HideInHierarchy))
                yield break;
            yield return Transform;
            foreach (Transform Child in Transform)
                foreach (var Descendant in Active(Child))
                    yield return Descendant;
        }

        private static string Path(Transform Transform) => Transform.parent == null ? Transform.name : Path(Transform.parent) + "/" + Transform.name;

        /// <summary>
        /// The active object of the name, or whose path ends with it (e.g. LoginView(Clone)/LoginButton);
        /// "#N" at the end picks the Nth of several.
        /// </summary>
        public static GameObject Find(string Name)
        {
            var Hash = Name.LastIndexOf('#');
            if (!(Hash > 0 && int.TryParse(Name.Substring(Hash + 1), out var Nth)))
                Nth = 1;
            else
                Name = Name.Substring(0, Hash);
            var Matches = EngineLoop.SceneRoots.SelectMany(Root => Active(Root.transform))
                .Where(T => T.name == Name || Path(T).EndsWith("/" + Name)).ToList();
            if (Matches.Count < Nth)
                throw new InvalidOperationException($"No active object '{Name}'" + (Nth > 1 ? $" #{Nth}" : "") + ".");
            return Matches[Nth - 1].gameObject;
        }

        /// <summary>The app goes to the background, or comes back.</summary>
        public static void Pause(bool Paused)
        {
            foreach (var Root in EngineLoop.SceneRoots)
                Root.BroadcastMessage("OnApplicationPause", Paused);
        }

        public static void Tap(string Name)
        {
            var Target = Find(Name);
            var Handlers = Target.GetComponents<IPointerClickHandler>();
            if (Handlers.Length == 0)
                throw new InvalidOperationException($"'{Target.name}' can't be tapped.");
            // A canvas group on the object or above it that lets taps pass keeps the ray cast off it.
            for (var Above = Target.transform; Above != null; Above = Above.parent)
                if (Above.GetComponents<CanvasGroup>().Any(Group => !Group.blocksRaycasts))
                    throw new InvalidOperationException($"'{Target.name}' can't be tapped now.");
            foreach (var Handler in Handlers)
                Handler.OnPointerClick(new PointerEventData());
        }

        /// <summary>Sets the first of the named properties that a component of the object has.</summary>
        public static void Set(string Name, object Value, params string[] Properties)
        {
            var Found = Member(Find(Name), Properties);
            Found.Set(Convert.ChangeType(Value, Found.Type, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Replaces the field's text as typing does: a field that tells typing from code (SetText(text, true)) announces it,
        /// and one whose editing ends by hand (ManualDeselect) ends it, as a tap elsewhere does.
        /// </summary>
        public static void Type(string Name, string Text)
        {
            foreach (var Component in Find(Name).GetComponents<Component>())
                if (Component.GetType().GetMethod("SetText", new[] { typeof(string), typeof(bool) }) is MethodInfo Typing)
                {
                    Typing.Invoke(Component, new object[] { Text, true });
                    Component.GetType().GetMethod("ManualDeselect", System.Type.EmptyTypes)?.Invoke(Component, null);
                    return;
                }
            Set(Name, Text, "text", "Text");
        }

        public static (Func<object> Get, Action<object> Set, System.Type Type) Member(GameObject Target, params string[] Names)
        {
            foreach (var Component in Target.GetComponents<Component>())
                foreach (var Name in Names)
                {
                    var Property = Component.GetType().GetProperty(Name, BindingFlags.Instance | BindingFlags.Public);
                    if (Property != null && Property.CanWrite)
                        return (() => Property.GetValue(Component), Value => Property.SetValue(Component, Value), Property.PropertyType);
                }
            throw new InvalidOperationException($"'{Target.name}' has no {string.Join(" or ", Names)}.");
        }

        /// <summary>The text that the object shows (a field's rendered text), or null.</summary>
        public static string Text(string Name) =>
            Find(Name).GetComponents<Component>().Select(ShownText).OfType<string>().FirstOrDefault();

        private static object ShownText(Component Component) =>
            ReadProperty(Component, "RenderedText") ?? ReadProperty(Component, "text") ?? ReadProperty(Component, "Text");

        private static object ReadProperty(Component Component, string Name) =>
            Component.GetType().GetProperty(Name, BindingFlags.Instance | BindingFlags.Public)?.GetValue(Component);

        public static IList<string> OptionTexts(object Options) =>
            ((System.Collections.IEnumerable)Options).Cast<object>().Select(Option => Option.GetType().GetProperty("text")?.GetValue(Option) as string).ToList();

        /// <summary>The active objects as an indented tree, each with what it shows.</summary>
        public static string Describe()
        {
            var Text = new StringBuilder("---- screen ----\n");
            foreach (var Root in EngineLoop.SceneRoots)
                Describe(Root.transform, 0, Text);
            return Text.ToString();
        }

        private static bool Describe(Transform Transform, int Depth, StringBuilder Text)
        {
            if (!Transform.gameObject.activeInHierarchy || Transform.gameObject.hideFlags.HasFlag(HideFlags.HideInHierarchy))
                return false;
            var Facts = Transform.gameObject.GetComponents<Component>().Select(Fact).Where(F => F != null).ToList();
            var Group = Transform.gameObject.GetComponent<CanvasGroup>();
            if (Group && Group.alpha == 0)
                Facts.Add("(hidden)");
            int Mark = Text.Length;
            Text.Append(new string(' ', Depth * 2)).Append(Transform.name);
            foreach (var F in Facts)
                Text.Append(' ').Append(F);
            Text.Append('\n');
            bool Shown = Facts.Count > 0;
            foreach (Transform Child in Transform)
                Shown |= Describe(Child, Depth + 1, Text);
            if (!Shown)
                Text.Length = Mark;
            return Shown;
        }

        private static string Fact(Component Component)
        {
            object Read(string Name) => ReadProperty(Component, Name);
            switch (Component.GetType().Name)
            {
                case "Toggle": return $"[toggle {((bool)Read("isOn") ? "on" : "off")}]";
                case "Slider": return $"[slider {Read("value")} of {Read("minValue")}..{Read("maxValue")}]";
                case "Dropdown":
                    var Options = OptionTexts(Read("options"));
                    int Value = (int)Read("value");
                    return $"[dropdown '{(Value < Options.Count ? Options[Value] : "")}' of {string.Join(" | ", Options)}]";
                case "ScrollRect":
                case "ScrollRectEx": return "[list]";
            }
            if (Component is IPointerClickHandler)
                return (Read("interactable") as bool? ?? true) ? "[tap]" : "[tap, off]";
            if (Component is IPointerDownHandler)
                return $"[press at ({Component.transform.position.x:F0}, {Component.transform.position.y:F0})]";
            if (Component is IScreenFact Described)
                return Described.Fact;
            var Text = ShownText(Component) as string;
            if (Text != null && (Component.GetType().GetProperty("OnValueChanged") != null || Component.GetType().Name.Contains("Input")))
                return $"[field \"{Text}\"]";
            return string.IsNullOrEmpty(Text) ? null : $"\"{Text.Replace("\n", " / ")}\"";
        }
    }
}
