// The engine's screen and input for a terminal: prints the windows and acts on typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What a player sees and does: the window stack with the top window's texts, buttons,
    /// toggles and inputs; a click, typing, back. Used by the host and by the tests.
    /// </summary>
    public static class Screen
    {
        public static WindowComponent Top
        {
            get { return _.WindowsManager == null ? null : _.WindowsManager.GetWindowOnTop(); }
        }

        public static string Describe()
        {
            StringBuilder text = new StringBuilder();
            List<string> stack = new List<string>();
            WindowComponent top = Top;
            if (_.WindowsManager != null)
            {
                // The manager's stack, top first; the engine shows what the manager keeps active.
                IEnumerable<WindowComponent> windows = (IEnumerable<WindowComponent>) typeof(WindowsManager)
                    .GetField("Stack", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_.WindowsManager);
                foreach (WindowComponent window in windows)
                {
                    stack.Add(window.GetType().Name);
                }
            }
            text.AppendLine("windows (top first): " + (stack.Count == 0 ? "(none)" : string.Join(", ", stack)));
            if (top != null)
            {
                text.AppendLine("top: " + top.GetType().Name);
                Parts(text, top.gameObject);
            }
            // What the game lays over the windows on the canvas, such as a hint bubble.
            foreach (Text over in GameObject.Find("Canvas").GetComponentsInChildren<Text>(false))
            {
                if (over.GetComponentInParent<WindowContainer>() == null && over.text.Length > 0)
                {
                    text.AppendLine("over the windows: " + Line(over));
                }
            }
            // A development build's overlay lies over the windows.
            GameObject devOverlay = _.Initializer == null ? null : _.Initializer.DevOverlay;
            if (devOverlay != null && devOverlay.activeInHierarchy)
            {
                text.AppendLine("dev overlay:");
                Parts(text, devOverlay);
            }
            return text.ToString();
        }

        private static void Parts(StringBuilder text, GameObject root)
        {
            foreach (Component part in root.GetComponentsInChildren<Component>(false))
            {
                string line = Line(part);
                if (line != null)
                {
                    text.AppendLine("  " + line);
                }
            }
        }

        private static string Line(Component part)
        {
            if (part is Text && ((Text) part).enabled && ((Text) part).text.Length > 0)
                return "text " + part.name + ": " + ((Text) part).text.Replace("\n", " / ");
            if (part is Button)
                return "button " + part.name + (((Button) part).interactable && ((Button) part).enabled ? "" : " (disabled)");
            if (part is Toggle)
                return "toggle " + part.name + ": " + (((Toggle) part).isOn ? "on" : "off");
            if (part is InputField)
                return "input " + part.name + ": " + ((InputField) part).text;
            if (part is Slider)
                return "slider " + part.name + ": " + ((Slider) part).value.ToString(CultureInfo.InvariantCulture);
            if (part is Dropdown)
                return "dropdown " + part.name + ": " + string.Join(" | ", ((Dropdown) part).options.Select(o => o.text));
            return null;
        }

        /// <summary>
        /// Finds an active part by name (the nth of that name), in the top window first and then
        /// anywhere on the canvas.
        /// </summary>
        public static T Find<T>(string name, int nth = 1) where T : Component
        {
            WindowComponent top = Top;
            IEnumerable<T> candidates = top == null ? new T[0] : top.GetComponentsInChildren<T>(false);
            T found = candidates.Where(c => c.name == name).Skip(nth - 1).FirstOrDefault();
            return found != null ? found : UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.name == name).Skip(nth - 1).FirstOrDefault();
        }

        /// <summary>
        /// Runs one command; returns its answer, or null for quit.
        /// </summary>
        public static string Execute(string command, Action<float> wait)
        {
            try
            {
                // A frame passes before a player sees what is new, and Start runs before it.
                EngineLoop.StartNew();
                return Run(command, wait);
            }
            catch (Exception e)
            {
                // As the engine's event system does: the exception is logged and the game goes on.
                Debug.LogException(e);
                return Describe();
            }
        }

        private static string Run(string command, Action<float> wait)
        {
            string[] words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            switch (words[0])
            {
                case "quit":
                    return null;
                case "show":
                    return Describe();
                case "wait":
                    wait(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f);
                    return Describe();
                case "click":
                    // The name may hold spaces; a last word that is a number is N.
                    string clicked = command.Trim().Substring(5).Trim();
                    int nth, space = clicked.LastIndexOf(' ');
                    if (space > 0 && int.TryParse(clicked.Substring(space + 1), out nth)) clicked = clicked.Substring(0, space);
                    else nth = 1;
                    Input.Touch();
                    return Click(clicked, nth) ?? Describe();
                case "slide":
                    Slider slider = words.Length > 1 ? Find<Slider>(words[1]) : null;
                    if (slider == null) return "no slider named " + (words.Length > 1 ? words[1] : "");
                    Input.Touch();
                    slider.value = float.Parse(words.Length > 2 ? words[2] : "0", CultureInfo.InvariantCulture);
                    foreach (Component handler in slider.GetComponents<Component>())
                    {
                        if (handler is IEndDragHandler) ((IEndDragHandler) handler).OnEndDrag(new PointerEventData(null));
                    }
                    return Describe();
                case "hold":
                case "release":
                    Transform pressed = words.Length > 1 ? Find<Transform>(words[1]) : null;
                    // The finger lifts even when what it pressed has gone (the minigame closed).
                    if (pressed != null || words[0] == "release") Input.Hold(words[0] == "hold");
                    if (pressed == null) return "nothing to press named " + (words.Length > 1 ? words[1] : "");
                    PointerEventData pointer = new PointerEventData(null);
                    foreach (Component handler in pressed.GetComponents<Component>())
                    {
                        if (words[0] == "hold" && handler is IPointerDownHandler) ((IPointerDownHandler) handler).OnPointerDown(pointer);
                        if (words[0] == "release" && handler is IPointerUpHandler) ((IPointerUpHandler) handler).OnPointerUp(pointer);
                    }
                    return Describe();
                case "pick":
                    Dropdown dropdown = words.Length > 1 ? Find<Dropdown>(words[1]) : null;
                    if (dropdown == null) return "no dropdown named " + (words.Length > 1 ? words[1] : "");
                    dropdown.value = dropdown.options.FindIndex(o => o.text == (words.Length > 2 ? words[2] : ""));
                    return Describe();
                case "type":
                    InputField input = words.Length > 1 ? Find<InputField>(words[1]) : null;
                    if (input == null) return "no input named " + (words.Length > 1 ? words[1] : "");
                    input.text = words.Length > 2 ? words[2] : "";
                    input.onEndEdit.Invoke(input.text);
                    return Describe();
                case "back":
                    Input.PressKey(KeyCode.Escape);
                    wait(0.1f);
                    return Describe();
                default:
                    return "commands: show | click NAME [N] | type NAME TEXT | hold NAME | release NAME | pick NAME OPTION | slide NAME VALUE | back | wait SECONDS | quit";
            }
        }

        private static string Click(string name, int nth)
        {
            Button button = Find<Button>(name, nth);
            if (button != null)
            {
                if (!button.interactable || !button.enabled) return name + " is disabled";
                button.onClick.Invoke();
                return null;
            }
            Toggle toggle = Find<Toggle>(name, nth);
            if (toggle != null)
            {
                toggle.isOn = !toggle.isOn;
                return null;
            }
            return "nothing to click named " + name;
        }
    }
}
