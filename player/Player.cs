// The start: plays the engine player's part. It opens "Main Menu" and runs frames from typed
// commands, one a line.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Player
{
    const string Commands = "commands: click X Y | key NAME | wait SECONDS | show | quit";

    readonly TextWriter m_Out;

    public static void Main()
    {
        new Player(Console.Out).Run(Console.In);
    }

    public Player(TextWriter output)
    {
        m_Out = output;
        // Engine.Out is pointed at the same writer so that lines from the stubs (audio, Debug.Log,
        // OpenURL) interleave with this class's own output.
        Engine.Out = output;
        // Registering must come before Open, because Engine.Load indexes Engine.Scenes by name and
        // an unknown name throws KeyNotFoundException.
        Scenes.Register();
        Engine.Open("Main Menu");
    }

    /// <summary>
    /// Runs commands until the game quits; the end of input quits too.
    /// </summary>
    public void Run(TextReader input)
    {
        string line;
        // Running is tested before each read, so input left after a quit is never consumed.
        while (Engine.Running && (line = input.ReadLine()) != null)
        {
            Execute(line);
        }
        // End of input while still running quits, so OnApplicationQuit runs and PlayerPrefs are
        // saved.
        if (Engine.Running)
        {
            Engine.Quit();
        }
    }

    public void Execute(string line)
    {
        // RemoveEmptyEntries tolerates repeated spaces. A blank line gives no words and an empty
        // command, which falls through to the usage line.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : string.Empty;
        if (command == "click" && words.Length == 3 && Number(words[1], out float x) && Number(words[2], out float y))
        {
            Engine.Click(x, y);
        }
        else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key))
        {
            // The IsDefined test rejects numeric names such as "key 42", which TryParse would
            // accept as an undefined KeyCode.
            Engine.Key(key);
        }
        else if (command == "wait" && words.Length == 2 && Number(words[1], out float seconds))
        {
            // Time.deltaTime is 1/60 s, so "wait 0.5" runs Math.Round(30) = 30 frames and "wait
            // 0.05" runs 3. A negative wait, or one under half a frame, runs none. A frame that
            // quits stops the loop early.
            for (int i = 0; i < (int)Math.Round(seconds / Time.deltaTime) && Engine.Running; i++)
            {
                Engine.Frame();
            }
        }
        else if (command == "show" && words.Length == 1)
        {
            Show();
        }
        else if (command == "quit" && words.Length == 1)
        {
            Engine.Quit();
        }
        else
        {
            // An unknown command, a wrong word count or an unparsable number prints this line and
            // runs no frame.
            m_Out.WriteLine(Commands);
        }
    }

    /// <summary>
    /// The last frame's scene and GUI, then each object with an Animator.
    /// </summary>
    void Show()
    {
        // Show runs no frame; it reports what the last frame recorded, since GUI.Begin clears
        // Drawn at the start of every frame.
        m_Out.WriteLine("scene " + GUI.Scene);
        foreach (GUI.Drawing drawing in GUI.Drawn)
        {
            Rect r = drawing.rect;
            m_Out.WriteLine(drawing.kind + " \"" + drawing.text + "\" (" + Text(r.x) + ", " + Text(r.y) + ", " + Text(r.width) + ", " + Text(r.height) + ")");
        }
        foreach (GameObject gameObject in Engine.Objects)
        {
            Animator animator = gameObject.GetComponent<Animator>();
            if (animator != null)
            {
                Vector3 p = gameObject.transform.position;
                // Objects without an Animator are skipped. AnimationState reads 0 until a script
                // sets it.
                m_Out.WriteLine("object " + gameObject.name + " at (" + Text(p.x) + ", " + Text(p.y) + ", " + Text(p.z) + ") state " + animator.state + " AnimationState " + animator.GetInteger("AnimationState"));
            }
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any locale. NumberStyles.Float allows
    /// a sign, an exponent and surrounding whitespace.
    /// </summary>
    static bool Number(string word, out float value)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// The value is printed with at most two decimals and trailing zeros dropped: 0 prints "0" and
    /// -5.9166 prints "-5.92".
    /// </summary>
    static string Text(float value)
    {
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
