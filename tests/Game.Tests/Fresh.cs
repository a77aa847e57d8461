// Test helper: a fresh engine and data folder for each test, the host started on it.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fresh : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected Fresh() { Engine.Output = null; }

    /// <summary>Starts the host on this test's folder and lets the boot run into the title.</summary>
    protected void Boot(float seconds = 2)
    {
        Host.Start(Folder);
        Host.Wait(seconds);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string c in commands) Assert.True(Host.Command(c), c);
    }

    protected static void NoErrors() { Assert.True(Engine.ErrorCount == 0, string.Join("\n", Engine.Log)); }

    public void Dispose()
    {
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
