/*
 * Reads commands from standard input, one per line, and drives the engine with them. Main builds
 * the scene, runs it for 0.1 seconds, then hands each line to Run until input ends or a quit
 * arrives. Run splits the line into words and dispatches on the first. Action commands end with
 * exactly one Engine.Step, so their effects play out over one frame; show, wait, unknown and
 * malformed commands do not step. Objects are named by slash paths: Find resolves them and Path
 * writes them in the same form, so paths printed by Show can be used again in commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs its frames, and takes the README's commands on standard
/// input, one a line.
/// </summary>
public static class Program
{
    public static int Main()
    {
        // PlayerPrefs are kept in a JSON file beside the executable.
        Scene.Build(System.IO.Path.Combine(AppContext.BaseDirectory, "playerprefs.json"));
        Engine.Run(0.1f);
        string line;
        // The loop ends when ReadLine gives null at end of input, or when Run returns false for
        // quit.
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
        return 0;
    }

    /// <summary>
    /// Carries out one command; false for quit.
    /// </summary>
    public static bool Run(string line)
    {
        // Empty entries are dropped, so repeated spaces between words don't matter; a blank line
        // yields no words and is ignored without a frame step.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return true;
        }
        try
        {
            switch (w[0])
            {
                case "quit":
                    return false;
                case "show":
                    Console.Write(Show());
                    return true;
                case "wait":
                    Engine.Run(Number(w[1]));
                    return true;
                case "click":
                    // Words after the method name are joined again with single spaces into one
                    // argument; for example "click UI/Btn Pick 2" passes "2". With only three
                    // words the argument is null and a method without parameters is looked up.
                    Click(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null);
                    break;
                case "key":
                    // Parsing ignores case, so "key space" finds KeyCode.Space; an unknown key
                    // name throws ArgumentException, which is reported below.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    break;
                case "touch":
                    UICamera.lastTouchPosition = new Vector2(Number(w[1]), Number(w[2]));
                    Engine.Touch(UICamera.lastTouchPosition);
                    break;
                case "collide":
                    Engine.Collide(Find(w[1]), Find(w[2]), Number(w[3]));
                    break;
                case "trigger":
                    Engine.Trigger(Find(w[1]), Find(w[2]));
                    break;
                case "breakjoint":
                    Engine.BreakJoint(Find(w[1]), Number(w[2]));
                    break;
                case "stop":
                    Engine.Rest(Find(w[1]));
                    break;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    return true;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            // A missing word gives IndexOutOfRangeException, a bad number FormatException, and an
            // unknown path or method ArgumentException; each is printed, and the command leaves
            // the frame unstepped.
            Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
            return true;
        }
        // Only commands that leave the switch by break reach here, so each action is followed by
        // one frame.
        Engine.Step();
        return true;
    }

    static float Number(string s)
    {
        // The invariant culture makes "0.5" parse with a dot whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// An NGUI button: the first component on the object with that method, public or private.
    /// </summary>
    static void Click(GameObject go, string method, string arg)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] ps = m.GetParameters();
                // A method matches on its name and on its parameter count: zero when there is no
                // argument, one otherwise. Components are searched in order, and the first match
                // wins.
                if (m.Name == method && ps.Length == (arg == null ? 0 : 1))
                {
                    // The argument text is converted to the parameter's type, so "3" becomes the
                    // int 3 for an int parameter.
                    object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) };
                    try
                    {
                        m.Invoke(c, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        // Exceptions thrown inside the clicked method are logged rather than
                        // passed up, so the command still gets its frame step.
                        Debug.LogError(e.InnerException.ToString());
                    }
                    return;
                }
            }
        }
        throw new ArgumentException("no method " + method + " on " + Path(go));
    }

    /// <summary>
    /// A path of names from the root; the n-th of several siblings with one name is name#n.
    /// </summary>
    public static GameObject Find(string path)
    {
        Transform found = null;
        foreach (string step in path.Split('/'))
        {
            string[] p = step.Split('#');
            IEnumerable<Transform> among = found == null ? Engine.Roots.Select(g => g.transform) : found.Cast<Transform>();
            // The number after # counts only the siblings that share the name: "Item#1" skips the
            // first Item and takes the second. A bad number after # throws FormatException.
            found = among.Where(t => t.name == p[0]).Skip(p.Length > 1 ? int.Parse(p[1]) : 0).FirstOrDefault();
            if (found == null)
            {
                throw new ArgumentException("no object " + path);
            }
        }
        return found.gameObject;
    }

    public static string Path(GameObject go)
    {
        Transform t = go.transform;
        IEnumerable<Transform> siblings = t.parent == null ? Engine.Roots.Select(g => g.transform) : t.parent.Cast<Transform>();
        // This counts the earlier siblings with the same name. The third "Item" becomes Item#2 and
        // the first stays plain "Item", which matches the Skip in Find.
        int n = siblings.TakeWhile(s => s != t).Count(s => s.name == t.name);
        string name = n > 0 ? t.name + "#" + n : t.name;
        // The path is built by recursing up to a root object.
        return t.parent == null ? name : Path(t.parent.gameObject) + "/" + name;
    }

    /// <summary>
    /// Each active label's text and sprite's name by object path, then the GUI labels.
    /// </summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Engine.Roots)
        {
            foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
            {
                // Widgets that are neither labels nor sprites are left out of the listing.
                if (w is UILabel)
                {
                    sb.Append(Path(w.gameObject)).Append(": ").AppendLine(((UILabel)w).text);
                }
                else if (w is UISprite)
                {
                    sb.Append(Path(w.gameObject)).Append(" [").Append(((UISprite)w).spriteName).AppendLine("]");
                }
            }
        }
        foreach (string label in Engine.GuiLabels)
        {
            sb.Append("GUI: ").AppendLine(label);
        }
        return sb.ToString();
    }
}
