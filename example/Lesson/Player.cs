/*
 * Drives the lesson's scenes from the console and from tests without a live player loop. Load
 * installs Scenes.Build as the engine's scene builder, clears the quit flag, loads a scene and
 * runs a frame. Each input method resolves its target with Find, sets the engine's shared pointer
 * or key state, then calls Engine.Frame. Mouse presses end with Release, so a click or a
 * right-drag spans a press frame and a release frame. Show and Describe turn the active hierarchy
 * into text. Main maps each console line to one of these calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Lesson
{
    /// <summary>
    /// Unity's part for the lesson's scripts: loads scenes from the table in Scenes, delivers the
    /// pupil's clicks, keys and drags, runs frames and shows what is on screen. The typed commands
    /// and the tests go through these calls.
    /// </summary>
    public static class Player
    {
        public static bool Quit => Engine.quitRequested;

        public static void Load(int scene)
        {
            // The builder is set before LoadScene and the quit flag is cleared, so a load after an
            // earlier quit starts a fresh run from this scene table.
            Engine.sceneBuilder = Scenes.Build;
            Engine.quitRequested = false;
            Engine.LoadScene(scene);
            Engine.Frame();
        }

        // An object by name, or by a Parent/Child path where names repeat; active ones first.
        public static GameObject Find(string path)
        {
            // "Canvas/Chat" splits into {"Canvas", "Chat"}. A plain name gives one element, so
            // only the object's own name is compared and its parents do not matter.
            string[] names = path.Split('/');
            // OrderByDescending puts true before false and is stable, so among several matches the
            // first active one in the engine's order wins. With no match the ?? throws before any
            // input state is touched.
            return Engine.AllObjects()
                .Where(g => Matches(g.transform, names))
                .OrderByDescending(g => g.activeInHierarchy)
                .FirstOrDefault() ?? throw new ArgumentException("No object named " + path);
        }

        /// <summary>
        /// The path is matched as a suffix of the parent chain, read from the last name backwards:
        /// "Canvas/Chat" matches any Chat whose parent is Canvas, whatever lies above Canvas. A
        /// path longer than the chain meets a null parent and fails.
        /// </summary>
        private static bool Matches(Transform t, string[] names)
        {
            for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != names[i]) return false;
            }
            return true;
        }

        // A UI control gets the click when it is active, enabled and interactable; a 3D object gets
        // a left press over it.
        public static void Click(string name)
        {
            GameObject target = Find(name);
            Selectable control = target.GetComponent<Selectable>();
            // Only objects with a Selectable count as under the UI pointer. A 3D object leaves the
            // flag false, so its press counts as over the world.
            Engine.pointerOverUI = control != null;
            Engine.mousePosition = target.transform.position;
            Engine.mouseDown[0] = true;
            try
            {
                // A disabled or non-interactable control gets no Click, yet the press and release
                // frames below still run.
                if (control != null && control.isActiveAndEnabled && control.interactable) control.Click();
            }
            catch (Exception e)
            {
                // Logged, as Unity's event system does, and the frame goes on.
                Debug.LogError(e.ToString());
            }
            // The press frame runs before Release, so down and up land in separate frames.
            Engine.Frame();
            Release(0);
        }

        public static void RightClick(string name = null)
        {
            if (name != null) Engine.mousePosition = Find(name).transform.position;
            // Button 1 is the right button, as in Unity's mouse numbering. Without a name the
            // pointer stays where the last command left it.
            Engine.mouseDown[1] = true;
            Engine.Frame();
            Release(1);
        }

        public static void Key(KeyCode key)
        {
            Engine.keysDown.Add(key);
            Engine.Frame();
        }

        // Begin-drag, drag onto the target, drop and end-drag, to active and enabled handlers.
        public static void Drag(string name, string onto)
        {
            GameObject dragged = Find(name), target = Find(onto);
            // delta is the whole move in one step: dragged at (0, -150) and target at (300, 150)
            // give (300, 300, 0).
            var pointer = new PointerEventData { pointerDrag = dragged, delta = target.transform.position - dragged.transform.position };
            // The order is begin and drag on the dragged object, drop on the target, then end on
            // the dragged object. Every handler gets the same PointerEventData, so a value written
            // by one is seen by the next.
            foreach (IBeginDragHandler h in Handlers<IBeginDragHandler>(dragged)) h.OnBeginDrag(pointer);
            foreach (IDragHandler h in Handlers<IDragHandler>(dragged)) h.OnDrag(pointer);
            foreach (IDropHandler h in Handlers<IDropHandler>(target)) h.OnDrop(pointer);
            foreach (IEndDragHandler h in Handlers<IEndDragHandler>(dragged)) h.OnEndDrag(pointer);
            Engine.Frame();
        }

        private static IEnumerable<T> Handlers<T>(GameObject g) => g.components.OfType<T>().Where(h => ((Behaviour)(object)h).isActiveAndEnabled);

        // A right-button drag that starts over the object, to turn it.
        public static void RightDrag(string name, float dx, float dy)
        {
            // The offset is applied only before the release frame, with no frames in between. For
            // example, "rdrag Rubik 40 0" moves the pointer 40 units right in one step.
            Engine.mousePosition = Find(name).transform.position;
            Engine.mouseDown[1] = true;
            Engine.Frame();
            Engine.mousePosition += new Vector3(dx, dy, 0);
            Release(1);
        }

        public static void Wait(float seconds)
        {
            // The frame count is seconds / deltaTime, rounded. 1 s at 0.02 s a frame gives 50
            // frames. 0.01 s gives 0.5, which Math.Round takes to the even 0, so no frame runs.
            // The quit flag is checked before each frame.
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Quit; i++) Engine.Frame();
        }

        private static void Release(int button)
        {
            Engine.mouseUp[button] = true;
            Engine.Frame();
        }

        // The active objects, one a line, with their texts, colours, states and positions.
        public static string Show()
        {
            var lines = new List<string>();
            foreach (GameObject g in Engine.AllObjects().Where(o => o.activeInHierarchy))
            {
                int depth = 0;
                // Depth counts parents: an object under a child of a root gets depth 2 and four
                // leading spaces.
                for (Transform t = g.transform.parent; t != null; t = t.parent) depth++;
                var parts = new List<string> { new string(' ', depth * 2) + g.name };
                if (g.transform.localPosition.magnitude > 0) parts.Add("@" + g.transform.localPosition);
                // An unrotated object has w = 1 and is left out; the rotation prints once w drops
                // below 0.9999.
                if (g.transform.localRotation.w < 0.9999f) parts.Add("rotation " + g.transform.localRotation);
                parts.AddRange(g.components.Select(Describe).Where(s => !string.IsNullOrEmpty(s)));
                lines.Add(string.Join("  ", parts));
            }
            return string.Join(Environment.NewLine, lines);
        }

        private static string Describe(Component c)
        {
            // The first matching case wins, so order matters. Toggle comes before Selectable so
            // that toggles report on or off. A disabled Animator reports "(disabled)" in its own
            // case and never reaches the Behaviour catch-all.
            switch (c)
            {
                case Text t: return $"\"{t.text}\" {t.color}";
                case TMP_Text t: return $"\"{t.text}\"" + (t.color == Color.white ? "" : " " + t.color);
                case Image i: return i.color == Color.white ? null : "colour " + i.color;
                case Toggle t: return (t.isOn ? "on" : "off") + (t.interactable ? "" : " not interactable");
                case TMP_InputField f: return $"field \"{f.text}\"";
                case Selectable s: return s.interactable ? null : "not interactable";
                case Animator a: return $"animator {a.state ?? "-"}" + (a.enabled ? "" : " (disabled)") + (a.GetBool("exit") ? " exit" : "");
                case ParticleSystem p: return p.isPlaying ? "particles playing" : null;
                // The name of a playing source comes from ConfigAudio.xml, read again for each
                // such source, not from its clip. The length prints with up to two decimals, e.g.
                // 2.5 as "2.5" and 3 as "3".
                case AudioSource s: return s.isPlaying ? $"plays {AudioName()} ({s.clip.length:0.##} s)" + (s.mute ? " muted" : "") : s.mute ? "muted" : null;
                case Renderer r: return ((r.enabled ? "" : "hidden ") + (r.material == null ? "" : "material " + r.material.name)).Trim();
                case Collider col: return col.enabled ? null : "collider off";
                case Behaviour b when !b.enabled: return b.GetType().Name + " disabled";
                default: return null;
            }
        }

        // The sound last asked for, as the scripts write it into ConfigAudio.xml.
        public static string AudioName()
        {
            var doc = new XmlDocument();
            doc.Load(Path.GetDirectoryName(Application.dataPath) + "/XML/ConfigAudio.xml");
            return doc.SelectSingleNode("//audioName").InnerText;
        }

        // Reads typed commands, one a line, until quit or the end of input.
        public static void Main(string[] args)
        {
            Load(args.Length > 0 ? int.Parse(args[0]) : 0);
            string line;
            while (!Quit && (line = Console.ReadLine()) != null)
            {
                // Empty entries are removed, so extra spaces do not count. A blank line gives no
                // words, and the null case skips it.
                string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    switch (w.FirstOrDefault())
                    {
                        case null: break;
                        case "click": Click(w[1]); break;
                        case "rclick": RightClick(w.Length > 1 ? w[1] : null); break;
                        // Key names follow KeyCode and are case-sensitive, e.g. "key Escape". An
                        // unknown name throws ArgumentException, which is printed below.
                        case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                        case "drag": Drag(w[1], w[2]); break;
                        case "rdrag": RightDrag(w[1], float.Parse(w[2]), float.Parse(w[3])); break;
                        case "wait": Wait(float.Parse(w[1])); break;
                        case "show": Console.WriteLine(Show()); break;
                        case "quit": return;
                        default: Console.WriteLine("Commands: click NAME, rclick [NAME], key KEY, drag NAME ONTO, rdrag NAME DX DY, wait SECONDS, show, quit"); break;
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
                {
                    // A missing word, as in "click" alone, raises IndexOutOfRangeException. These
                    // three kinds print their message and the loop goes on; any other exception
                    // leaves Main.
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}
