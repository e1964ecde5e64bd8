// Stand-in for the engine's player, the host of the app: it builds the project's scene, runs the
// frames, prints the active screen as text (object names, labels, field texts, what is active)
// and takes typed input on standard input for what a finger would do. `help` lists the commands.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

internal static class Player
{
    private const string Help = @"Commands (NAME is an object's name, or the end of its path, e.g. LoginView/LoginButton; add #N for the Nth match):
  show                      print the screen again
  tap NAME                  tap a button, toggle or other tappable object
  type NAME TEXT            type TEXT into the input field NAME (replacing its text), then end editing
  pick NAME OPTION          pick an option of the dropdown NAME, by its text or number (from 0)
  slide NAME VALUE          move the slider NAME to VALUE
  toggle NAME on|off        switch the toggle NAME
  scroll NAME POSITION      scroll the list NAME to POSITION (1 = top, 0 = bottom)
  touch X Y                 a finger taps the screen at pixel X Y ((0, 0) is the bottom left of the 1080 x 1920 screen)
  drag X Y DX DY            one finger lands at X Y and moves by DX DY pixels (right and up are positive)
  drag NAME DX DY           the same from where the object NAME is on the screen (e.g. HeightHandle)
  turn X Y DEGREES          two fingers: one held at X Y, the other circling it by DEGREES (counter-clockwise)
  turn NAME DEGREES         the same with the held finger on the object NAME
  pause | resume            send the app to the background and back
  wait SECONDS              let time pass
  quit";

    private static readonly BlockingCollection<string> Input = new BlockingCollection<string>();
    private static readonly Stopwatch Clock = Stopwatch.StartNew();
    private static double LastFrame;
    private static string LastScreen = "";

    private static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        new Thread(() =>
        {
            string Line;
            while ((Line = Console.ReadLine()) != null)
                Input.Add(Line);
            Input.CompleteAdding();
        }) { IsBackground = true }.Start();

        AppScene.Build();
        Settle();
        Console.WriteLine("Type 'help' for the commands.");
        // Unlike the engine's player, whose frames keep running on their own, frames here run only
        // while no input line is waiting (one per 15 ms wait), during Settle and during `wait`, so
        // no frame runs while a command is carried out.
        while (!Application.Quitting)
        {
            if (!Input.TryTake(out var Command, 15))
            {
                if (Input.IsCompleted)
                    break;
                Frame();
                continue;
            }
            Console.WriteLine($"> {Command}");
            try
            {
                Run(Command.Trim());
            }
            catch (Exception E)
            {
                Console.WriteLine($"! {E.Message}");
            }
            Settle();
        }
    }

    private static void Frame()
    {
        double Now = Clock.Elapsed.TotalSeconds;
        EngineLoop.Frame((float)Math.Min(Math.Max(Now - LastFrame, 0.001), 0.1));
        LastFrame = Now;
    }

    /// <summary>Runs frames until the screen stays the same for half a second (at most five seconds), then prints it.</summary>
    private static void Settle()
    {
        double Start = Clock.Elapsed.TotalSeconds, StableSince = Start;
        string Screen = Host.Describe();
        while (Clock.Elapsed.TotalSeconds - StableSince < 0.5 && Clock.Elapsed.TotalSeconds - Start < 5)
        {
            Thread.Sleep(15);
            Frame();
            var Now = Host.Describe();
            if (Now != Screen)
            {
                Screen = Now;
                StableSince = Clock.Elapsed.TotalSeconds;
            }
        }
        if (Screen != LastScreen)
            Console.WriteLine(Screen);
        LastScreen = Screen;
    }

    private static void Run(string Command)
    {
        var Words = Command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (Words.Length == 0)
            return;
        string Rest(int From) => string.Join(" ", Words.Skip(From));
        float Float(int At) => float.Parse(Words[At], CultureInfo.InvariantCulture);
        // A screen point: two numbers, or an object's name; Next is the word after it.
        int Next = 3;
        Vector2 Point()
        {
            if (float.TryParse(Words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                return new Vector2(Float(1), Float(2));
            Next = 2;
            return Host.ScreenPoint(Words[1]);
        }
        switch (Words[0].ToLowerInvariant())
        {
            case "help": Console.WriteLine(Help); break;
            case "show": LastScreen = ""; break;
            case "quit": Application.Quit(); break;
            case "wait":
                double Until = Clock.Elapsed.TotalSeconds + double.Parse(Words[1]);
                while (Clock.Elapsed.TotalSeconds < Until) { Thread.Sleep(15); Frame(); }
                break;
            case "pause":
            case "resume":
                Host.Pause(Words[0] == "pause");
                break;
            case "tap": Host.Tap(Rest(1)); break;
            case "touch": Host.TouchAt(Point()); break;
            case "drag":
                var From = Point();
                Host.Drag(From, new Vector2(Float(Next), Float(Next + 1)));
                break;
            case "turn":
                var At = Point();
                Host.Turn(At, Float(Next));
                break;
            case "type": Host.Type(Words[1], Rest(2)); break;
            case "slide": Host.Set(Words[1], float.Parse(Words[2], CultureInfo.InvariantCulture), "value"); break;
            case "toggle": Host.Set(Words[1], Words[2] == "on", "isOn"); break;
            case "scroll": Host.Set(Words[1], float.Parse(Words[2], CultureInfo.InvariantCulture), "verticalNormalizedPosition"); break;
            case "pick":
                var Options = Host.OptionTexts(Host.Member(Host.Find(Words[1]), "options").Get());
                int Index = int.TryParse(Rest(2), out var Number) ? Number : Options.IndexOf(Rest(2));
                if (Index < 0 || Index >= Options.Count)
                    throw new InvalidOperationException($"No option '{Rest(2)}'; the options are: {string.Join(", ", Options)}");
                Host.Set(Words[1], Index, "value");
                break;
            default: throw new InvalidOperationException("Unknown command; type 'help'.");
        }
    }
}
