using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One player's host, loaded in the player's own context: it builds the scenes, runs frames and
/// carries out the typed commands as Unity's editor and devices would.
/// </summary>
public static class Player
{
    #region variables

    static readonly List<Action> releases = new List<Action>();

    #endregion

    #region Start

    /// <summary>
    /// Registers the scenes and prefabs, loads the first scene and returns the command runner.
    /// </summary>
    public static Action<string> Start(string name, Action<string> output)
    {
        EngineHost.Print = line => output(name + ": " + line);
        Scenes.Register();
        Application.LoadLevel(0);
        return Run;
    }

    #endregion

    #region Commands

    /// <summary>
    /// Carries out one command; words in double quotes stay together.
    /// </summary>
    static void Run(string line)
    {
        List<string> w = Words(line);
        try
        {
            switch (w[0])
            {
                case "frame":
                    EngineHost.Frame();
                    releases.ForEach(release => release());
                    releases.Clear();
                    break;
                case "type":
                    GameObject typed = Find(w[1], true);
                    if (typed.GetComponent<Slider>() != null)
                    {
                        typed.GetComponent<Slider>().value = Number(w[2]);
                        break;
                    }
                    InputField field = typed.GetComponent<InputField>();
                    field.text = string.Join(" ", w.Skip(2));
                    field.Select();
                    break;
                case "click":
                    Click(Find(w[1], true), w[2], w.Count > 3 ? w[3] : null);
                    break;
                case "press":
                case "hold":
                    Hold(w[1], true);
                    if (w[0] == "press")
                    {
                        releases.Add(() => Hold(w[1], false));
                    }
                    break;
                case "release":
                    Hold(w[1], false);
                    break;
                case "axis":
                    Input.SetAxis(w[1], Number(w[2]));
                    break;
                case "pointat":
                    Input.mousePosition = w.Count > 2 ? new Vector3(Number(w[1]), Number(w[2]), 0) : Screen(Find(w[1], false));
                    break;
                case "clickon":
                    Input.mousePosition = Screen(Find(w[1], false));
                    Hold("mouse0", true);
                    releases.Add(() => Hold("mouse0", false));
                    break;
                case "net":
                    PhotonHost.Cut = w[1] == "cut";
                    break;
                case "ping":
                    PhotonHost.Ping = (int)Number(w[1]);
                    break;
                case "internet":
                    Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    break;
                case "load":
                    Application.LoadLevel(w[1]);
                    break;
                case "show":
                    if (w[1].Contains(".") && EngineHost.Live().All(g => g.name != w[1]))
                    {
                        ShowStatic(w[1], w.Skip(2).ToArray());
                    }
                    else
                    {
                        Show(Find(w[1], true), w.Count > 2 ? w[2] : null);
                    }
                    break;
                default:
                    EngineHost.Print("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            EngineHost.Print("error: " + e.Message);
        }
    }

    static List<string> Words(string line)
    {
        return System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A key by its KeyCode name, or mouse0..mouse2 for the mouse buttons.
    /// </summary>
    static void Hold(string key, bool down)
    {
        if (key.StartsWith("mouse"))
        {
            Input.SetMouseButton(int.Parse(key.Substring(5)), down);
        }
        else
        {
            Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), key), down);
        }
    }

    /// <summary>
    /// The object of that name; active ones first, then those of the local player's avatar when
    /// mine is true, or of the others when it is false. "NAME#N" takes the N-th of that order.
    /// </summary>
    static GameObject Find(string name, bool mine)
    {
        System.Text.RegularExpressions.Match numbered = System.Text.RegularExpressions.Regex.Match(name, "^(.*)#(\\d+)$");
        string plain = numbered.Success ? numbered.Groups[1].Value : name;
        GameObject found = EngineHost.Live().Where(g => g.name == plain)
            .OrderByDescending(g => g.activeInHierarchy)
            .ThenByDescending(g => (g.transform.root.gameObject.GetComponent<PhotonView>()?.isMine ?? false) == mine)
            .Skip(numbered.Success ? int.Parse(numbered.Groups[2].Value) - 1 : 0).FirstOrDefault();
        if (found == null)
        {
            throw new ArgumentException("no object named " + name);
        }
        return found;
    }

    /// <summary>
    /// As a button's OnClick: the method of that object's component, or of its nearest
    /// ancestor's, with the argument converted to its parameter.
    /// </summary>
    static void Click(GameObject target, string method, string argument)
    {
        int count = argument == null ? 0 : 1;
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            foreach (MonoBehaviour b in t.gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = b.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
                if (m != null)
                {
                    object[] args = count == 0 ? null : new[] { Convert.ChangeType(argument, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                    EngineHost.Invoke(b, method, args ?? new object[0]);
                    return;
                }
            }
        }
        throw new ArgumentException("no " + method + " on " + target.name + " or its parents");
    }

    /// <summary>
    /// Where the main camera shows the middle of the object's collider.
    /// </summary>
    static Vector3 Screen(GameObject target)
    {
        Collider collider = target.GetComponent<Collider>();
        Vector3 point = target.transform.position + (collider != null ? Vector3.Scale(collider.center, target.transform.lossyScale) : Vector3.zero);
        return Camera.main.WorldToScreenPoint(point);
    }

    /// <summary>
    /// Prints the object's state and its components, or every field of one component.
    /// </summary>
    static void Show(GameObject target, string component)
    {
        if (component == null)
        {
            string texts = string.Join(" | ", target.GetComponents<Text>().Select(t => t.text));
            EngineHost.Print(string.Format("{0} {1} at {2} turned {3} scale {4} tag {5}{6}: {7}", target.name, target.activeInHierarchy ? "active" : "inactive",
                target.transform.position, target.transform.eulerAngles, target.transform.localScale, target.tag, texts.Length > 0 ? " text \"" + texts + "\"" : "",
                string.Join(", ", target.GetComponents<Component>().Select(c => c.GetType().Name))));
            return;
        }
        object shown = target.GetComponents<Component>().First(c => c.GetType().Name == component);
        for (Type t = shown.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
        {
            foreach (MemberInfo m in t.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(m => (m is FieldInfo f && !f.Name.Contains("<")) || (m is PropertyInfo p && p.GetIndexParameters().Length == 0 && p.GetMethod.IsPublic)))
            {
                object value = m is FieldInfo field ? field.GetValue(shown) : ((PropertyInfo)m).GetValue(shown);
                EngineHost.Print(component + "." + m.Name + " = " + Format(value));
            }
        }
    }

    /// <summary>
    /// A static field, property or method of the game, Photon or the engine, e.g.
    /// "Session.getUser" or "PhotonNetwork.playerName".
    /// </summary>
    static void ShowStatic(string path, string[] arguments)
    {
        string typeName = path.Substring(0, path.LastIndexOf('.')), member = path.Substring(typeName.Length + 1);
        Type type = new[] { typeof(Session), typeof(PhotonNetwork), typeof(GameObject) }.Select(a => a.Assembly.GetType(typeName) ?? a.Assembly.GetType("UnityEngine." + typeName)).First(t => t != null);
        MemberInfo m = type.GetMember(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).First();
        object value = m is FieldInfo f ? f.GetValue(null) : m is PropertyInfo p ? p.GetValue(null) : ((MethodInfo)m).Invoke(null, arguments);
        EngineHost.Print(path + " = " + (value != null && value.GetType().Assembly == typeof(Session).Assembly ? Fields(value) : Format(value)));
    }

    static string Fields(object value)
    {
        return "{" + string.Join(", ", value.GetType().GetFields().Select(f => f.Name + ": " + Format(f.GetValue(value)))) + "}";
    }

    static string Format(object value)
    {
        if (value is UnityEngine.Object o)
        {
            return o == null ? "null" : o.name;
        }
        if (value is string s)
        {
            return "\"" + s + "\"";
        }
        if (value is IDictionary d)
        {
            return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => Format(k) + ": " + Format(d[k]))) + "}";
        }
        if (value is IEnumerable e)
        {
            return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        }
        if (value != null && value.GetType().IsValueType && !value.GetType().IsPrimitive && !value.GetType().IsEnum && value.GetType().Namespace == null)
        {
            return Fields(value);
        }
        return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    #endregion
}
