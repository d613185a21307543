// The host: does the engine's part. Loads the main scene, runs frames in real time, prints Debug.Log
// lines and Text changes, and reads typed commands from standard input, one a line (see README.md).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main()
    {
        // The printers are attached before the scene loads, so output from the scene's first
        // frames is printed too.
        Engine.Log += line => Console.WriteLine("[log] " + line);
        Engine.TextChanged += (name, text) => Console.WriteLine("[text] " + name + ": " + text);

        // Commands pass from the reader thread to the frame loop through this queue, so the loop
        // never blocks on console input.
        var commands = new BlockingCollection<string>();
        // As a background thread it lets the process exit while ReadLine is still waiting.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            // Marking the queue complete at end of input lets the loop stop once the queued
            // commands are drained.
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        MainScene.Register();
        SceneManager.LoadScene("Main");

        var clock = Stopwatch.StartNew();
        double last = 0;
        while (!Engine.QuitRequested)
        {
            // Waits at most 33 ms for a command, which paces idle frames at about 30 a second.
            if (commands.TryTake(out var command, 33))
            {
                Console.WriteLine("> " + command);
                if (!Run(command.Trim())) break;
                // Restarts the frame clock so that time spent inside the command, such as a wait,
                // is not stepped a second time.
                last = clock.Elapsed.TotalSeconds;
            }
            else if (commands.IsCompleted) break;
            double now = clock.Elapsed.TotalSeconds;
            // Each frame advances by the real time since the last one.
            Engine.Step((float)(now - last));
            last = now;
        }
        // Quit and save run on quit, at end of input and when the engine asks to quit, so the
        // state reaches disk every time.
        Engine.Quit();
        PlayerPrefs.Save();
        return 0;
    }

    // One typed command: `wait N`, `type N TEXT`, `press LABEL`, `quit`, or a tap on a handler:
    // `Component.Method [args]`, or `Component.Method@ObjectName [args]` for the one on that object.
    static bool Run(string command)
    {
        // Blank lines and lines starting with # do nothing.
        if (command.Length == 0 || command.StartsWith("#")) return true;
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Everything after the first word, with inner spacing kept: "type 2 hello  world" leaves
        // rest as "2 hello  world".
        string rest = command.Substring(words[0].Length).Trim();
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "wait": Engine.RunFor(float.Parse(words[1])); return true;
                // Drops the count from rest, so TEXT becomes "hello  world" with its inner spaces
                // kept.
                case "type": GUIInput.Type(int.Parse(words[1]), rest.Substring(words[1].Length).Trim()); return true;
                case "press":
                    GUIInput.Press(rest);
                    // One 33 ms step lets the GUI redraw, so LastLabels shows the labels after the
                    // press.
                    Engine.Step(0.033f);
                    Console.WriteLine("[gui] " + string.Join(" | ", GUIInput.LastLabels));
                    return true;
            }
            // Any other first word names a handler, and the words after it are its arguments.
            Tap(words[0], words.Skip(1).ToArray());
        }
        catch (Exception e)
        {
            // A failure is printed and the session goes on. The reflection wrapper is unwrapped so
            // the handler's own exception is shown.
            Console.WriteLine("[host] " + (e is TargetInvocationException t ? t.InnerException : e));
        }
        return true;
    }

    static void Tap(string handler, string[] args)
    {
        string target = null;
        int at = handler.IndexOf('@');
        // "Component.Method@Player" splits into the handler "Component.Method" and the target
        // "Player".
        if (at >= 0) { target = handler.Substring(at + 1); handler = handler.Substring(0, at); }
        // The last dot separates type from method, so a namespaced type keeps its dots. A handler
        // with no dot fails in Substring, and Run reports the error.
        int dot = handler.LastIndexOf('.');
        Type type = typeof(MainScene).Assembly.GetType(handler.Substring(0, dot))
            ?? throw new ArgumentException("no component " + handler.Substring(0, dot));
        // Searches inactive objects too, puts active ones first, and takes the first whose name
        // matches the target when one is given.
        var component = UnityEngine.Object.FindObjectsOfType(type, true)
            .Cast<Component>()
            .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1)
            .FirstOrDefault(c => target == null || c.gameObject.name == target)
            ?? throw new ArgumentException("no " + type.Name + " in the scene" + (target == null ? "" : " on " + target));
        // The method is chosen by name and argument count only, so among overloads with the same
        // count the first one reflection lists wins.
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == handler.Substring(dot + 1) && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException("no public " + handler + " taking " + args.Length + " arguments");
        var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        method.Invoke(component, values);
    }

    /// <summary>
    /// Enums are parsed by member name and BigInteger from its text. Everything else uses the
    /// invariant culture, so "1.5" parses the same on any locale.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(Keiwando.BigInteger.BigInteger)) return new Keiwando.BigInteger.BigInteger(text);
        return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }
}
