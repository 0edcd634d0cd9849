using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the Unity player's part: sets up the scenes, runs the frames, passes typed button presses in
/// and prints what the screen shows. One command a line on standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Intro");
        PlayerLoop.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                // Every word after the first is read as an invariant-culture number, and a word
                // that does not parse becomes 0. For "place Car 1 2 3 0 90 0", numbers[0] is the
                // name read as 0, so the position starts at numbers[1].
                float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0f).ToArray();
                switch (words[0])
                {
                    case "wait":
                        PlayerLoop.Run(numbers[0]);
                        break;
                    case "drag":
                        // Holds mouse button 0 with the given Mouse X for exactly one frame, then
                        // releases it so later frames see no input.
                        Input.mouseHeld = true;
                        Input.mouseX = numbers[0];
                        PlayerLoop.Frame();
                        Input.mouseHeld = false;
                        Input.mouseX = 0;
                        break;
                    case "place":
                        // GameObject.Find sees only active objects; an unknown name gives null
                        // here, and the resulting NullReferenceException is printed by the catch.
                        Transform placed = GameObject.Find(words[1]).transform;
                        placed.position = new Vector3(numbers[1], numbers[2], numbers[3]);
                        placed.localEulerAngles = new Vector3(numbers[4], numbers[5], numbers[6]);
                        break;
                    case "show":
                        PlayerLoop.roots.ForEach(r => Show(r.transform, ""));
                        break;
                    default:
                        Press(words);
                        break;
                }
            }
            catch (Exception e)
            {
                // Press goes through MethodInfo.Invoke, which wraps a script's exception in
                // TargetInvocationException; the inner one is printed so the script's own error
                // shows.
                Exception cause = e.InnerException ?? e;
                Console.WriteLine(cause.GetType().Name + ": " + cause.Message);
            }
        }
    }

    /// <summary>
    /// Calls Type.Method on the first active component of that type, its arguments converted.
    /// </summary>
    static void Press(string[] words)
    {
        string[] names = words[0].Split('.');
        Type type = typeof(GlobalsSingleton).Assembly.GetType(names[0]);
        // The first public method whose parameter count equals the number of further words is
        // chosen.
        MethodInfo method = names.Length == 2 ? type?.GetMethods().FirstOrDefault(m => m.Name == names[1] && m.GetParameters().Length == words.Length - 1) : null;
        UnityEngine.Object target = method == null ? null : UnityEngine.Object.FindObjectOfType(type);
        if (target == null)
        {
            Console.WriteLine(method == null ? "Unknown command: " + words[0] : "No active " + names[0]);
            return;
        }
        object[] args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        object result = method.Invoke(target, args);
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine(result);
        }
    }

    /// <summary>
    /// Prints an active object and, two spaces deeper per level, its active descendants; an
    /// inactive object hides its whole subtree. Each line adds any Text content, any CanvasGroup
    /// alpha to at most two decimals, and position or rotation only when they differ from zero.
    /// </summary>
    static void Show(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        CanvasGroup cg = t.GetComponent<CanvasGroup>();
        Console.WriteLine(indent + t.gameObject.name
            + (text ? " \"" + text.text + "\"" : "")
            + (cg ? " alpha " + cg.alpha.ToString("0.##", CultureInfo.InvariantCulture) : "")
            + (t.position.ToString() != "(0, 0, 0)" ? " at " + t.position : "")
            + (t.localEulerAngles.ToString() != "(0, 0, 0)" ? " rotation " + t.localEulerAngles : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), indent + "  ");
        }
    }
}
