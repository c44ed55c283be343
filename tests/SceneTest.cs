using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene with no saved data.
public abstract class SceneTest : IDisposable
{
    private readonly string prefsFile = Path.GetTempFileName();

    protected SceneTest()
    {
        Host.Clear();
        File.Delete(prefsFile);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
    }

    private class TimedLog : StringWriter
    {
        public override void WriteLine(string value)
        {
            base.WriteLine(value + " @" + Time.timeScale);
        }
    }

    // What the scripts and stand-ins log while the action runs, each line followed by the
    // timeScale when it was logged.
    protected static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new TimedLog();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public void Dispose()
    {
        Host.Clear();
        File.Delete(prefsFile);
    }
}
