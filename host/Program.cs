/*
 * Runs the game from a terminal. It takes the save folder from --data, sets up the host, then
 * loops: each pass it stepping frames against a real-time clock while a reader thread feeds
 * standard-input lines into a queue. Each pass first drains that queue through Command, then steps
 * one frame, then sleeps until the next frame is due. The loop ends once the app is quitting,
 * which happens on a quit command or after input has closed and every queued line has run. Pausing
 * stops frames but not the clock or command handling.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using FairyGUI;
using UnityEngine;

// The Unity player's part: set up, load scene 0, run frames in real time, and take the touch
// screen and back key from standard input.
string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "idle-game");
// Scans the arguments in pairs, so a trailing "--data" with no value is ignored, and if the flag
// appears twice the later path wins.
for (int i = 0; i + 1 < args.Length; i++)
{
    if (args[i] == "--data")
        dataPath = args[i + 1];
}
GameHost.Setup(dataPath);

var lines = new ConcurrentQueue<string>();
bool inputEnded = false;
// Console.ReadLine blocks, so reading runs on its own thread, and IsBackground lets the process
// exit while it still waits. inputEnded is set only after the last line has been queued.
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null)
        lines.Enqueue(line);
    inputEnded = true;
}) { IsBackground = true }.Start();

var clock = Stopwatch.StartNew();
double last = 0, next = 0;
bool paused = false;
while (true)
{
    while (lines.TryDequeue(out string line))
        Command(line.Trim(), ref paused);
    // Checked after the drain, so every line sent before input closed still runs before the quit.
    if (inputEnded && lines.IsEmpty)
        Application.Quit();

    // A paused app runs no frames.
    double now = clock.Elapsed.TotalSeconds;
    // The quitting check lets a paused app still take the final Step.
    if (!paused || Application.isQuitting)
        GameHost.Step((float)(now - last));
    // last advances even while paused, so the first Step after resume gets only the time since the
    // previous pass, not the whole pause.
    last = now;
    if (Application.isQuitting)
        break;

    int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
    // Moves the next frame one period on, but never more than one period behind now, so after a
    // stall the loop drops lost frames instead of running them in a burst. At 60 fps with next=1.0
    // and now=2.0, next becomes max(1.0167, 1.9833)=1.9833, the wait is negative, and the
    // following pass schedules about 2.0.
    next = Math.Max(next + 1.0 / fps, clock.Elapsed.TotalSeconds - 1.0 / fps);
    double wait = next - clock.Elapsed.TotalSeconds;
    if (wait > 0)
        Thread.Sleep(TimeSpan.FromSeconds(wait));
}
// The last Step sent OnApplicationQuit and destroyed the objects.

static void Command(string line, ref bool paused)
{
    // Removing empty entries lets runs of spaces separate words, and a blank line does nothing.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        return;
    switch (words[0])
    {
        case "key":
            // Key names match KeyCode members ignoring case, so "escape" and "Escape" both work.
            if (words.Length > 1 && Enum.TryParse(words[1], true, out KeyCode key))
                Input.SetKeyDown(key);
            else
                Console.WriteLine("unknown key");
            break;
        case "pause":
        case "resume":
            // Both commands share this branch: paused becomes true only for "pause", and the new
            // state is broadcast either way.
            paused = words[0] == "pause";
            Engine.SendMessageToAll("OnApplicationPause", paused);
            break;
        case "focus":
            // Anything but a literal "on", including a missing word, sends false.
            Engine.SendMessageToAll("OnApplicationFocus", words.Length > 1 && words[1] == "on");
            break;
        case "quit":
            Application.Quit();
            break;
        case "click":
            // Coordinates are used only when both x and y are given; "click path 5" falls back to
            // the path-only click.
            if (words.Length < 2 || !(words.Length > 3
                    ? GameHost.Click(words[1], float.Parse(words[2]), float.Parse(words[3]))
                    : GameHost.Click(words[1])))
                Console.WriteLine("no object at that path");
            break;
        case "drag":
            if (words.Length < 4 || !GameHost.Drag(words[1], float.Parse(words[2]), float.Parse(words[3])))
                Console.WriteLine("no object at that path");
            break;
        case "swipe":
            if (words.Length < 5)
                Console.WriteLine("swipe X1 Y1 X2 Y2");
            else
                GameHost.Swipe(new Vector2(float.Parse(words[1]), float.Parse(words[2])), new Vector2(float.Parse(words[3]), float.Parse(words[4])));
            break;
        case "message":
            // The player hands native messages to the object GlobalController lives on (Global.cs names it); the rest of the line is the argument.
            string[] message = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // A split limit of three keeps the argument's inner spaces: "message Foo a b" gives
            // method Foo and argument "a b". Without an argument an empty string is sent, and ?.
            // skips the send when no Global object exists.
            if (message.Length < 2)
                Console.WriteLine("message <Method> [argument]");
            else
                GameObject.Find("Global")?.SendMessage(message[1], message.Length > 2 ? message[2] : "");
            break;
        case "show":
            // Prints the FairyGUI display tree, then each text drawn through GUI, quoted and
            // tagged so the two sources can be told apart.
            Console.Write(GRoot.inst.Dump());
            foreach (string text in GUI.drawnTexts)
                Console.WriteLine("(gui) \"" + text + "\"");
            break;
        default:
            Console.WriteLine("commands: click <path> [x y], drag <path> DX DY, swipe X1 Y1 X2 Y2, key <KeyCode>, message <Method> [argument], pause, resume, focus on|off, show, quit");
            break;
    }
}

