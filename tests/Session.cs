using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the player, fed typed commands as a user would type them.
/// </summary>
public sealed class Session
{
    readonly StringWriter m_Out = new StringWriter();
    readonly Player m_Player;

    public Session(string folder)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        m_Player = new Player(m_Out);
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    public string Do(params string[] commands)
    {
        int start = m_Out.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            m_Player.Execute(command);
        }
        return m_Out.ToString().Substring(start);
    }

    public string Show()
    {
        return Do("show");
    }

    public T Find<T>() where T : Component
    {
        return Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }
}

/// <summary>
/// Each test gets its own PlayerPrefs folder; a second Start on it is the next run.
/// </summary>
public abstract class PlayerTest : IDisposable
{
    readonly string m_Folder = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));

    protected static string Today => DateTime.Now.ToString("MMMM d, yyyy", CultureInfo.InvariantCulture);

    protected Session Start()
    {
        return new Session(m_Folder);
    }

    protected string SavedPrefs()
    {
        return File.ReadAllText(Path.Combine(m_Folder, "PlayerPrefs.json"));
    }

    public void Dispose()
    {
        if (Directory.Exists(m_Folder))
        {
            Directory.Delete(m_Folder, true);
        }
    }
}
