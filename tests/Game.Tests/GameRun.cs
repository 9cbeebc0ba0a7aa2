using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the host starts it: booted once per test run in a temporary data folder and stepped
/// with a fixed delta time; or, for jobs that span a restart, the host program itself.
/// </summary>
public static class GameRun
{
    public const float Dt = 1f / 30;
    const string SkipGuideConfirm = "SimpleAlertMainNode/adapterNode/confirmButton";
    static bool booted;

    public static string DataPath { get; private set; }

    public static void Boot()
    {
        if (booted)
            return;
        booted = true;
        DataPath = NewDataPath();
        GameHost.Setup(DataPath);
        // The development build asks on a first start whether to skip the guides: yes, so the
        // shared game starts with none; the guide tests set up their own.
        Until(() => GRoot.inst.FindByPath(SkipGuideConfirm) != null || EducationUI.EducationNode.Instance != null, 60);
        if (GRoot.inst.FindByPath(SkipGuideConfirm) != null)
            Click(SkipGuideConfirm);
        if (!Until(() => SceneManager.GetActiveScene().buildIndex == (int)SceneName.Education
                && EducationUI.EducationNode.Instance != null, 60))
            throw new Exception("the education scene did not start");
    }

    public static string NewDataPath()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    /// <summary>What the game logs (Debug.Log writes to standard output) while act runs.</summary>
    public static string Log(Action act)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>A new data folder holding a copy of the running game's saved PlayerPrefs file.</summary>
    public static string CopyData()
    {
        string copy = NewDataPath();
        Directory.CreateDirectory(copy);
        File.Copy(Path.Combine(DataPath, "PlayerPrefs.json"), Path.Combine(copy, "PlayerPrefs.json"));
        return copy;
    }

    public static void Seconds(float seconds)
    {
        for (float t = 0; t < seconds; t += Dt)
            GameHost.Step(Dt);
    }

    public static bool Until(Func<bool> done, float maxSeconds)
    {
        for (float t = 0; t < maxSeconds; t += Dt)
        {
            if (done())
                return true;
            GameHost.Step(Dt);
        }
        return done();
    }

    /// <summary>Clicks the object at a path of names from GRoot, then lets a few frames run.</summary>
    public static void Click(string path)
    {
        if (!GameHost.Click(path))
            throw new Exception("no object at " + path);
        Seconds(0.2f);
    }

    /// <summary>
    /// Brings an item of a vertical list into the list's view as a finger would, by a drag on the list over a few
    /// frames, and returns the item's centre on the stage.
    /// </summary>
    public static Vector2 ScrollIntoView(GObject item)
    {
        GObject list = item.parent;
        Vector2 top = list.LocalToGlobal(Vector2.zero), bottom = list.LocalToGlobal(list.size);
        Vector2 centre = item.LocalToGlobal(item.size / 2);
        if (centre.y >= top.y && centre.y < bottom.y)
            return centre;
        Vector2 from = (top + bottom) / 2;
        float by = from.y - centre.y;
        Stage.inst.TouchBegin(from.x, from.y);
        for (int i = 1; i <= 5; i++)
        {
            Stage.inst.TouchMove(from.x, from.y + by * i / 5);
            GameHost.Step(Dt);
        }
        Stage.inst.TouchEnd(from.x, from.y + by);
        return item.LocalToGlobal(item.size / 2);
    }

    /// <summary>
    /// Runs the host program over a data folder with input lines; "wait N" pauses N seconds and
    /// "until TEXT" waits (up to a minute) for the output to hold TEXT.
    /// </summary>
    public static string RunHost(string dataPath, params string[] script)
    {
        var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --data \"" + dataPath + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        var output = new StringBuilder();
        Func<string> text = () => { lock (output) return output.ToString(); };
        using (Process host = Process.Start(info))
        {
            host.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            host.BeginOutputReadLine();
            foreach (string line in script)
            {
                if (line.StartsWith("wait "))
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(line.Substring(5))));
                else if (line.StartsWith("until "))
                    for (int i = 0; i < 600 && !text().Contains(line.Substring(6)); i++)
                        Thread.Sleep(100);
                else
                    host.StandardInput.WriteLine(line);
            }
            host.StandardInput.Close();
            if (!host.WaitForExit(60000))
                host.Kill();
            host.WaitForExit();
            return text();
        }
    }
}
