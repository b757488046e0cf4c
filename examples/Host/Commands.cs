/*
 * Reads one script line at a time and acts it out against the built scene. Run splits the line
 * into a verb and up to two arguments, then dispatches to a tap, a reflective method call, text
 * entry, frame stepping, a collision delivered to the balloon, or a printout of the screen.
 * Lookups and refusals print a message and return instead of going on, and exceptions thrown by
 * invoked game code are logged, so the script keeps running.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Turns a typed command into what a player or the engine does: a tap, typed text, frames,
    /// a collision; and prints the screen.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// One frame at 30 frames a second; tick turns seconds into a count of frames of this
        /// length, and Main steps one such frame right after building the scene.
        /// </summary>
        public const float FrameTime = 1 / 30f;

        public static void Run(string line)
        {
            // At most three words: the verb, a first argument and the whole rest of the line, so
            // "type GiftInput hello world" keeps "hello world" as one text, and "click Obj Method
            // 3" leaves "Method 3" for Click to split again.
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are dropped before the echo, so they leave no
            // trace in the output.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "click":
                    Click(words[1], words[2]);
                    break;
                case "button":
                    Tap(words[1]);
                    break;
                case "type":
                    // Only active objects can be found; a missing object is reported by Find,
                    // while one without an InputField is passed over without a message.
                    var input = Find(words[1])?.GetComponent<InputField>();
                    if (input != null)
                    {
                        // With no third word the field is emptied.
                        input.text = words.Length > 2 ? words[2] : "";
                    }
                    break;
                case "tick":
                    // The seconds are rounded to whole frames: "tick 0.5" gives 0.5 / (1/30) = 15
                    // frames, each run with the same fixed step.
                    for (int i = (int)Math.Round(float.Parse(words[1]) / FrameTime); i > 0; i--)
                    {
                        Engine.Frame(FrameTime);
                    }
                    break;
                case "hit":
                    // The collision is delivered as a message, not through physics; Balloon's
                    // handler calls GameOver only while a run is going, so a hit outside a run
                    // changes nothing.
                    Balloon.instance.gameObject.SendMessage("OnTriggerEnter2D", GameCtrl.CurrentStage.EnemyGroup.GetComponent<Collider2D>());
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        /// <summary>
        /// GameObject.Find sees only active objects, so anything under a closed panel counts as
        /// absent here.
        /// </summary>
        static GameObject Find(string name)
        {
            var go = GameObject.Find(name);
            if (go == null)
            {
                Console.WriteLine("no active object " + name);
            }
            return go;
        }

        /// <summary>
        /// A panel lets no tap through while it fades.
        /// </summary>
        static bool Refused(GameObject go)
        {
            // Checks the object and each ancestor in turn; the first SceneCtrl that rejects a
            // raycast at (0,0) refuses the tap, and this runs before the interactable test, so a
            // fading panel's message wins.
            for (var t = go.transform; t != null; t = t.parent)
            {
                var panel = t.GetComponent<SceneCtrl>();
                if (panel != null && !panel.IsRaycastLocationValid(new Vector2(0, 0), null))
                {
                    Console.WriteLine("refused: " + panel.name + " is fading");
                    return true;
                }
            }
            var button = go.GetComponent<Button>();
            if (button != null && !button.interactable)
            {
                Console.WriteLine("refused: " + go.name + " is not interactable");
                return true;
            }
            return false;
        }

        /// <summary>
        /// A tap on a button wired to METHOD of a component on OBJECT, as set in the editor.
        /// </summary>
        static void Click(string name, string rest)
        {
            var go = Find(name);
            if (go == null || Refused(go))
            {
                return;
            }
            // Splits into the method name and at most one argument: "Method 3" looks for a
            // one-parameter method called with "3", and "Method" alone looks for a parameterless
            // one.
            var parts = rest.Split(' ', 2);
            // Components are tried in order, and only the first one with a matching public
            // instance method is called.
            foreach (var component in go.GetComponents<MonoBehaviour>())
            {
                // Matching is by name and parameter count only, so among overloads with the same
                // count the first that GetMethods lists is taken.
                var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == parts[0] && m.GetParameters().Length == parts.Length - 1);
                if (method == null)
                {
                    continue;
                }
                // Each parameter gets the same argument, parsed as an int for an int parameter and
                // kept as the string otherwise; with no parameters the array is empty.
                var args = method.GetParameters().Select(p => p.ParameterType == typeof(int) ? (object)int.Parse(parts[1]) : parts[1]).ToArray();
                try
                {
                    method.Invoke(component, args);
                }
                catch (TargetInvocationException e)
                {
                    // Invoke wraps the game's exception; logging the inner one shows the game's
                    // own error.
                    Debug.LogException(e.InnerException);
                }
                return;
            }
            // Reached only when no component had a matching method.
            Console.WriteLine("no method " + rest + " on " + name);
        }

        static void Tap(string name)
        {
            var go = Find(name);
            // A missing object and an object without a Button both end in the same message below.
            var button = go?.GetComponent<Button>();
            if (button == null)
            {
                Console.WriteLine("no button " + name);
                return;
            }
            if (Refused(go))
            {
                return;
            }
            try
            {
                // Runs every listener added to onClick; an exception from one is logged so later
                // commands still run.
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void Show()
        {
            Console.WriteLine("== screen");
            // Roots are printed in the order HostScene built them.
            foreach (var root in HostScene.Roots)
            {
                Show(root.transform);
            }
            Console.WriteLine("gold " + GameManager.Gold + ", score " + GameManager.Score);
        }

        static void Show(Transform t)
        {
            // activeInHierarchy is false for a whole inactive subtree, so a closed panel and
            // everything inside it is left out.
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            var panel = t.GetComponent<SceneCtrl>();
            if (panel != null)
            {
                Console.WriteLine("panel " + t.name);
            }
            // One object can print several lines, one for each kind of component it carries.
            var text = t.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                Console.WriteLine("  text " + t.name + ": " + text.text);
            }
            var mesh = t.GetComponent<TextMesh>();
            if (mesh != null && !string.IsNullOrEmpty(mesh.text))
            {
                Console.WriteLine("  text " + t.name + ": " + mesh.text);
            }
            if (t.GetComponent<Button>() != null)
            {
                Console.WriteLine("  button " + t.name + (t.GetComponent<Button>().interactable ? "" : " (not interactable)"));
            }
            // Children follow their parent, depth first, in sibling order.
            for (int i = 0; i < t.childCount; i++)
            {
                Show(t.GetChild(i));
            }
        }
    }
}
