/*
 * Runs the game as a console process. Main builds the scene named by the first argument (Main by
 * default), registers Scenes.Build as EngineLoop's scene builder and runs one frame. It then
 * carries out one command per input line until end of input or quit. Run dispatches each command.
 * Find resolves object paths and Comp picks a component by type name. Call and Member reach
 * methods and fields through reflection, with Parse turning words into argument values. Format,
 * Describe and Tree print the results.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

// The start: does the engine's part. Builds the named scene, then runs frames and reads commands from standard input.
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "Main";
        EngineLoop.SceneBuilder = Scenes.Build;
        Scenes.Build(scene);
        EngineLoop.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Skips blank lines and lines starting with #.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message); }
        }
        return 0;
    }

    public static void Run(string line)
    {
        // Splits on spaces and drops empty entries, so a run of spaces counts as one separator.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "wait": EngineLoop.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            // Any third word other than down releases the key. The key, axis and call commands
            // each step one frame after acting.
            case "key": EngineLoop.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), w[2] == "down"); EngineLoop.Step(); break;
            // The axis name is every word between the command and the last word, joined back with
            // spaces. For example, "axis Mouse ScrollWheel 0.5" sets Mouse ScrollWheel to 0.5.
            case "axis": EngineLoop.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture)); EngineLoop.Step(); break;
            case "tree": Tree(w.Length > 1 ? new[] { Find(w[1]) } : EngineLoop.Roots.ToArray(), 0); break;
            // Null results and started coroutines print nothing.
            case "call": { object r = Call(Find(w[1]), w[2], w.Skip(3).ToArray()); if (r != null && !(r is Coroutine)) Console.WriteLine(Format(r)); EngineLoop.Step(); break; }
            case "show": Console.WriteLine(w.Length > 2 ? Format(Member(Find(w[1]), w[2])) : Describe(Find(w[1]))); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    // A path is slash-separated object names from a root; "#N" picks the N-th child (or root).
    public static GameObject Find(string path)
    {
        // The first segment is matched among the roots and each later one among the current
        // object's children; a name takes the first match. A missing name throws with the whole
        // path, and a #N past the end throws from the list indexer. For example, X/#1 is the
        // second child of the root named X.
        GameObject cur = null;
        foreach (string part in path.Split('/'))
        {
            var children = cur == null ? EngineLoop.Roots.ToList() : Enumerable.Range(0, cur.transform.childCount).Select(i => cur.transform.GetChild(i).gameObject).ToList();
            cur = part.StartsWith("#") ? children[int.Parse(part.Substring(1))] : children.FirstOrDefault(g => g.name == part);
            if (cur == null) throw new Exception("no object " + path);
        }
        return cur;
    }

    static Component Comp(GameObject go, string type)
    {
        // An exact type name wins; otherwise the first component with a base class of that name is
        // taken, so Item finds a NormalItem.
        Component c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == type) ?? go.GetComponents<Component>().FirstOrDefault(x => IsA(x.GetType(), type));
        if (c == null) throw new Exception(go.name + " has no " + type);
        return c;
    }

    /// <summary>
    /// Climbs the base chain until it ends at null.
    /// </summary>
    static bool IsA(Type t, string name) => t != null && (t.Name == name || IsA(t.BaseType, name));

    public static object Call(GameObject go, string target, string[] args)
    {
        // target has the form Component.Method; without a dot, Substring(0, -1) throws.
        int dot = target.IndexOf('.');
        Component c = Comp(go, target.Substring(0, dot));
        string name = target.Substring(dot + 1);
        // Candidates are non-generic methods of that name, public or not, static or instance, that
        // can take this many arguments: no more required parameters than there are arguments, and
        // at least as many parameters in all. The one with the fewest parameters wins. For
        // example, with two arguments F(int a) is ruled out, and F(int a, int b) beats F(int a,
        // int b, int c = 0).
        MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
            .Where(x => x.Name == name && !x.IsGenericMethodDefinition)
            .Where(x => x.GetParameters().Count(p => !p.IsOptional) <= args.Length && x.GetParameters().Length >= args.Length)
            .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
        if (m == null) throw new Exception("no method " + target + " for " + args.Length + " arguments");
        ParameterInfo[] ps = m.GetParameters();
        // Trailing parameters with no argument take their default values.
        object[] values = ps.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType, go) : p.DefaultValue).ToArray();
        object result = m.Invoke(m.IsStatic ? null : c, values);
        // An IEnumerator result is started as a coroutine on the component when that component is
        // a MonoBehaviour; otherwise the result becomes null.
        if (result is IEnumerator e) result = c is MonoBehaviour mb ? mb.StartCoroutine(e) : null;
        return result;
    }

    static object Parse(string s, Type t, GameObject go)
    {
        // Event-data parameters get a pointer event pressed on the target object: the right button
        // for the word right, the left button for anything else.
        if (typeof(BaseEventData).IsAssignableFrom(t))
            return new PointerEventData { button = s == "right" ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left, pointerPress = go };
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s);
        if (typeof(GameObject).IsAssignableFrom(t)) return Find(s);
        if (typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t);
        // Numbers and other convertible types go through Convert with the invariant culture, so
        // 1.5 is read with a dot as the decimal separator.
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    // "<Component>.<member>[.<member>...]": a field or property, followed through nested objects, lists and dictionaries ([key]).
    public static object Member(GameObject go, string spec)
    {
        // For example, Comp.m_List[2].name reads field or property m_List, takes its entry 2, then
        // reads that entry's name. A segment made of only [key] indexes the current value.
        string[] parts = spec.Split('.');
        object cur = Comp(go, parts[0]);
        foreach (string p in parts.Skip(1))
        {
            string name = p; string key = null;
            int br = p.IndexOf('[');
            if (br >= 0) { name = p.Substring(0, br); key = p.Substring(br + 1, p.Length - br - 2); }
            if (name.Length > 0)
            {
                Type t = cur.GetType();
                const BindingFlags f = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
                FieldInfo fi = null; PropertyInfo pi = null;
                // Searches one class at a time with DeclaredOnly, from the object's own type
                // upwards, because GetField on a derived type does not return a private field
                // declared in a base class. At each level a field is tried before a property.
                for (Type b = t; b != null && fi == null && pi == null; b = b.BaseType) { fi = b.GetField(name, f | BindingFlags.DeclaredOnly); pi = fi == null ? b.GetProperty(name, f | BindingFlags.DeclaredOnly) : null; }
                if (fi == null && pi == null) throw new Exception(t.Name + " has no member " + name);
                cur = fi != null ? fi.GetValue(cur) : pi.GetValue(cur);
            }
            if (key != null)
            {
                // Dictionary keys are matched by their text, so an enum key is written by its
                // name, and an unmatched key gives null. Any other value must be an IList indexed
                // by number.
                if (cur is IDictionary d) { object k = d.Keys.Cast<object>().FirstOrDefault(x => x.ToString() == key); cur = k == null ? null : d[k]; }
                else cur = ((IList)cur)[int.Parse(key)];
            }
            // A null at any step ends the walk and returns null.
            if (cur == null) return null;
        }
        return cur;
    }

    public static string Format(object v)
    {
        // The checks run in order. A destroyed Unity object compares equal to null under Unity's
        // ==, so it prints as destroyed. Strings are tested before IEnumerable because a string is
        // one, and dictionaries are tested before lists.
        if (v == null) return "null";
        if (v is UnityEngine.Object o) return o == null ? "null (destroyed)" : o.name;
        if (v is string s) return s;
        if (v is IDictionary d) return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + Format(d[k]))) + "}";
        if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        // Floats print with up to three decimals: 1.23456 prints as 1.235 and 2 as 2.
        if (v is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
        Type t = v.GetType();
        if (t.IsPrimitive || t.IsEnum || t.Namespace == "UnityEngine" || t.Namespace == "System") return Convert.ToString(v, CultureInfo.InvariantCulture);
        // Any other type prints as braces holding its public instance fields, each formatted the
        // same way.
        return "{" + string.Join(", ", t.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(x => x.Name + ": " + Format(x.GetValue(v)))) + "}";
    }

    static string Describe(GameObject go)
    {
        Transform t = go.transform;
        // One line holds the name, an inactive tag when the object's own flag is off, local and
        // world position, scale, local rotation, child count and the component type names, with
        // disabled behaviours marked (off).
        return go.name + (go.activeSelf ? "" : " (inactive)") + " pos " + t.localPosition + " world " + t.position + " scale " + t.localScale + " rot " + t.localEulerAngles
            + " children " + t.childCount + " components [" + string.Join(", ", go.GetComponents<Component>().Select(c => c.GetType().Name + (c is Behaviour b && !b.enabled ? "(off)" : ""))) + "]";
    }

    static void Tree(GameObject[] gos, int depth)
    {
        foreach (GameObject go in gos)
        {
            // Indents two spaces per level. Inactive marks only objects whose own flag is off, not
            // children under an inactive parent.
            Console.WriteLine(new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " (inactive)"));
            Tree(Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).ToArray(), depth + 1);
        }
    }
}
