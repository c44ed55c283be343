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

    public void Dispose()
    {
        Host.Clear();
        File.Delete(prefsFile);
    }
}
