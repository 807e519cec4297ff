using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The engine stand-in and the game keep their state in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Paths shared by the tests: the repository root and a fresh save folder.</summary>
public static class TestPaths
{
    public static string RepoRoot
    {
        get
        {
            string dir = AppContext.BaseDirectory;
            while (dir != null && !File.Exists(Path.Combine(dir, "Game.csproj")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }
    }

    public static string NewSaveFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}

/// <summary>Runs the game server stand-in (stubs/GameServer) on 127.0.0.1 for the tests that need it.</summary>
public sealed class GameServerFixture : IDisposable
{
    private readonly Process m_process;

    public GameServerFixture()
    {
        string root = TestPaths.RepoRoot;
        string dll = Path.Combine(AppContext.BaseDirectory, "server", "GameServer.dll");
        ProcessStartInfo info = new ProcessStartInfo("dotnet");
        info.ArgumentList.Add(dll);
        info.ArgumentList.Add(Path.Combine(root, "Resources", "server.txt"));
        info.RedirectStandardOutput = true;
        info.UseShellExecute = false;
        m_process = Process.Start(info);
        string line;
        while ((line = m_process.StandardOutput.ReadLine()) != null && !line.Contains("listening"))
        {
        }
        if (line == null)
        {
            throw new InvalidOperationException("the game server stand-in did not start");
        }
    }

    public void Dispose()
    {
        if (!m_process.HasExited)
        {
            m_process.Kill();
            m_process.WaitForExit();
        }
        m_process.Dispose();
    }
}
