// The example host: does the engine's part for the game's scripts. It registers the game's scenes,
// loads level 0 and reads commands from standard input, one a line:
//   call Type.Method [args...]   a tap on an NGUI button (or a static method); given one
//                                argument more than the method takes, the first names the object
//   get Type.member[.member...]  prints a value; [i] indexes an array or a list
//   wait seconds                 runs frames of 1/60 s
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// One frame of simulated time; Wait turns a number of seconds into a count of steps of this
    /// length.
    /// </summary>
    public const float Frame = 1f / 60f;
    /// <summary>
    /// Get uses All so that private and instance fields and properties can be read; FindMethod uses
    /// Public, so call reaches public methods only.
    /// </summary>
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
    const BindingFlags Public = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;

    public static void Main()
    {
        // With the invariant culture, numbers that are parsed or printed with the current culture
        // use a dot as decimal separator whatever the machine's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        // The scenes are registered before Engine.Start loads level 0.
        Scenes.Register();
        Engine.Start(0);
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
        Engine.Quit();
    }

    public static void Wait(float seconds)
    {
        // The count is rounded, not truncated: 0.5 s gives 30 steps and 0.01 s gives 1; anything
        // under half a frame, and any negative time, gives none.
        for (int i = (int)Math.Round(seconds / Frame); i > 0; i--) Engine.Step(Frame);
    }

    public static void Run(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with '#' do nothing.
        if (line.Length == 0 || line.StartsWith("#")) return;
        // Double-quoted text becomes one word without its quotes, so call Fight.Spray "Big Fire"
        // gives the words call, Fight.Spray and Big Fire.
        var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
        try
        {
            // A command that lacks its argument fails on words[1]; that exception, like every
            // other one, is printed as an error line instead of ending the program.
            switch (words[0])
            {
                case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "get": Console.WriteLine(Show(Get(words[1]))); break;
                case "call": Call(words[1], words.Skip(2).ToArray()); break;
                default: Console.WriteLine("error: unknown command " + words[0]); break;
            }
        }
        catch (TargetInvocationException e) { Console.WriteLine("error: " + e.InnerException.Message); }
        catch (Exception e) { Console.WriteLine("error: " + e.Message); }
    }

    /// <summary>
    /// A type matches by simple name, or by full name with '+' of nested types read as '.'.
    /// Assemblies whose types can't be loaded are skipped. Types whose full name starts with System
    /// come last, so Object finds UnityEngine.Object before System.Object.
    /// </summary>
    static Type FindType(string name) =>
        AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
            .Where(t => t.FullName?.Replace('+', '.') == name || t.Name == name)
            .OrderBy(t => t.FullName.StartsWith("System") ? 1 : 0).FirstOrDefault();

    /// <summary>The type named by the path's longest leading part, and the members after it.</summary>
    static (Type type, string[] rest) Split(string path)
    {
        // For UFE.config.currentRound the loop tries UFE.config and then UFE, so at least one
        // member always stays after the type; a path without a dot has no member and throws.
        var parts = path.Split('.');
        for (int n = parts.Length - 1; n > 0; n--)
        {
            var type = FindType(string.Join(".", parts.Take(n)));
            if (type != null) return (type, parts.Skip(n).ToArray());
        }
        throw new InvalidOperationException("no type in " + path);
    }

    /// <summary>The scene's active component of that type, or the one on the active object of that name.</summary>
    static object Target(Type type, string objectName = null)
    {
        // Only Component types have a target. Without a name, the engine's active instance is
        // used; with one, the named object must be active in the hierarchy and carry the
        // component.
        var target = !typeof(Component).IsAssignableFrom(type) ? null
            : objectName == null ? Engine.FindActive(type)
            : Engine.FindObject(objectName) is { activeInHierarchy: true } go ? go.GetComponent(type) : null;
        if (target == null) throw new InvalidOperationException("no active " + type.Name + " " + (objectName == null ? "in the scene" : "on " + objectName));
        return target;
    }

    /// <summary>
    /// The first public method of that name that can take exactly that many arguments, the
    /// parameters after them all being optional: M(int a, int b = 0) matches one or two arguments.
    /// </summary>
    static MethodInfo FindMethod(Type type, string name, int args) =>
        type.GetMethods(Public).FirstOrDefault(m => m.Name == name && m.GetParameters().Length >= args
            && m.GetParameters().Skip(args).All(p => p.IsOptional));

    static object Get(string path)
    {
        var (type, members) = Split(path);
        object value = null;
        bool first = true;
        foreach (var part in members)
        {
            // A part is a name plus any number of indices: moves[0] gives the name moves and the
            // index group [0]; a[1][2] gives two indices.
            var m = Regex.Match(part, @"^(\w+)((\[\d+\])*)$");
            if (!m.Success) throw new InvalidOperationException("bad member " + part);
            string name = m.Groups[1].Value;
            // The first member is looked up on the path's type, each later one on the runtime type
            // of the value before it; a null along the way stops with an error.
            var t = first ? type : value?.GetType() ?? throw new InvalidOperationException(name + " of null");
            var member = t.GetMember(name, All).FirstOrDefault(x => x is FieldInfo || x is PropertyInfo)
                ?? throw new InvalidOperationException("no member " + name + " in " + t.Name);
            bool isStatic = member is FieldInfo f ? f.IsStatic : ((PropertyInfo)member).GetMethod.IsStatic;
            // Static members need no owner. An instance member in the first part is read from the
            // active component that Target finds, so the first type must then be a Component.
            object owner = isStatic ? null : first ? Target(type) : value;
            value = member is FieldInfo fi ? fi.GetValue(owner) : ((PropertyInfo)member).GetValue(owner);
            foreach (Match index in Regex.Matches(m.Groups[2].Value, @"\d+"))
                value = ((IList)value)[int.Parse(index.Value)];
            first = false;
        }
        return value;
    }

    static void Call(string path, string[] args)
    {
        var (type, rest) = Split(path);
        // The path must end in exactly one method name after the type.
        if (rest.Length != 1) throw new InvalidOperationException("no method " + path);
        string objectName = null;
        // The method that takes every argument wins. Failing that, an instance method taking one
        // argument fewer is used, and the first argument names the object whose component is
        // called; a static method never takes that path.
        var method = FindMethod(type, rest[0], args.Length);
        if (method == null && args.Length > 0)
        {
            method = FindMethod(type, rest[0], args.Length - 1);
            if (method is { IsStatic: false }) { objectName = args[0]; args = args.Skip(1).ToArray(); }
            else method = null;
        }
        if (method == null) throw new InvalidOperationException("no public method " + rest[0] + " in " + type.Name + " taking " + args.Length + " arguments");
        var ps = method.GetParameters();
        // Arguments left out get the default values of the optional parameters they skip.
        var values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        var result = method.Invoke(method.IsStatic ? null : Target(type, objectName), values);
        if (method.ReturnType != typeof(void)) Console.WriteLine(Show(result));
    }

    static object Convert(string arg, Type type)
    {
        // A GameObject argument is looked up by name and an enum by member name; anything else
        // goes through ChangeType, so "2" becomes an int and "0.5" a float.
        if (type == typeof(GameObject))
            return Engine.FindObject(arg) ?? throw new InvalidOperationException("no object " + arg);
        if (type.IsEnum) return Enum.Parse(type, arg);
        if (type == typeof(string)) return arg;
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Order matters here: a GameObject is printed with its state before the destroyed-object
    /// check, and a string before IEnumerable, since a string is enumerable too.
    /// </summary>
    public static string Show(object value)
    {
        switch (value)
        {
            case null: return "null";
            case GameObject go: return go.name + (go.activeInHierarchy ? " (active)" : " (inactive)");
            // A destroyed Unity object compares as false and is printed as null.
            case UnityEngine.Object o when !o: return "null";
            // At most four decimals: 2f prints as 2 and 0.33333f as 0.3333.
            case float f: return f.ToString("0.####", CultureInfo.InvariantCulture);
            case string s: return s;
            case IEnumerable list: return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
            default: return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
