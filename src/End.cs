/*
 * Runs the end-of-run screen. Start builds one child AudioSource per assigned music and
 * sound-effect clip, sets their volumes from stored preferences and loops the first music clip. It
 * then loads the 25-entry highscore table for the current "BoneType" from PlayerPrefs, inserts the
 * stored run score if it beats an entry and writes the whole table back. Update recomputes the
 * screen scales and font sizes each frame, and OnGUI uses those scales to draw the background, the
 * two buttons, a new-highscore banner and the run's time and score. A separate routine reads a
 * tab-separated highscore text file per bone type or, when reading fails, seeds and writes a
 * default one.
 */
using UnityEngine;
using System.IO;

public class End : MonoBehaviour 
{
    //===================================================//
    // Public Variables
    //===================================================//
    // Scaling
    public GUISkin m_EndSkin;
    public Vector2 m_PreferredScreenSize;            // The resolution the tweaking was done in.
    float m_WidthScale = 0.0f;                       // The ratio of the current width to the preferred width.
    float m_HeightScale = 0.0f;                      // The ratio of the current height to the preferred height.
    /// <summary>
    /// Base font size at the preferred resolution; Update multiplies it by the height scale, so a
    /// value of 40 with a preferred height of 1280 on a 640-high screen becomes 20.
    /// </summary>
    public float m_FontSize = 0.0f;

    // Textures
    public Texture m_Box;
    public Texture m_Spacer;
    public Texture m_NewHighscore;
    /// <summary>
    /// OnGUI reads index 0 for the time row and index 1 for the score row, so at least two textures
    /// must be assigned.
    /// </summary>
    public Texture[] m_EndTextures;

    // Audio Clips
    public AudioClip[] m_MusicAudioClips;
    /// <summary>
    /// Index 0 is played by the Play Again button and index 1 by the Main Menu button.
    /// </summary>
    public AudioClip[] m_SfxAudioClips;

    /// <summary>
    /// Filled in Start with one source per clip, in the same order as the clip arrays.
    /// </summary>
    AudioSource[] m_MusicAudioSources;
    AudioSource[] m_SfxAudioSources;

    // GUI Styles
    public GUIStyle m_EndMenuHeaderGUIStyle;

    // Highscores
    [System.Serializable]
    public struct LocalHighscoresContainer
    {
        public string date;
        public int score;
    }
    /// <summary>
    /// Treated as ordered from highest to lowest score, so index 0 is the best entry.
    /// </summary>
    public LocalHighscoresContainer[] m_LocalHighscores;

    // Is New Highscore?
    public bool m_IsNewHighscore;


	// Use this for initialization
	void Start () 
    {
        // Instantiate new music audio sources for each music audio clip.
        m_MusicAudioSources = new AudioSource[m_MusicAudioClips.Length];
        // Each clip gets its own child object and AudioSource, so the sources go away with this
        // object and can play independently.
        for (int i = 0; i < m_MusicAudioSources.Length; i++) 
        {
            GameObject go = new GameObject("Player");
            go.transform.parent = gameObject.transform;
            m_MusicAudioSources[i] = go.AddComponent<AudioSource>();
            m_MusicAudioSources[i].clip = m_MusicAudioClips[i];
        }
        // Instantiate new sound effect audio sources for each sound effect audio clip.
        m_SfxAudioSources = new AudioSource[m_SfxAudioClips.Length];
        for (int i = 0; i < m_SfxAudioSources.Length; i++) 
        {
            GameObject go = new GameObject("Player");
            go.transform.parent = gameObject.transform;
            m_SfxAudioSources[i] = go.AddComponent<AudioSource>();
            m_SfxAudioSources[i].clip = m_SfxAudioClips[i];
        }

        // Set the volume.
        float musicVolume = PlayerPrefs.GetFloat("MusicVolume");
        float sfxVolume = PlayerPrefs.GetFloat("SFXVolume");

        for (int i = 0; i < m_MusicAudioSources.Length; i++) 
        {
            m_MusicAudioSources[i].volume = musicVolume / 100;
        }
        for (int i = 0; i < m_SfxAudioSources.Length; i++) 
        {
            m_SfxAudioSources[i].volume = sfxVolume / 100;
        }

        // Play some music.
        m_MusicAudioSources[0].loop = true;
        m_MusicAudioSources[0].Play();

        // Load Highscores
        m_LocalHighscores = new LocalHighscoresContainer[25];
        LoadHighscores();

        // Update Highscores
        m_IsNewHighscore = false;
        int score = PlayerPrefs.GetInt("Score");

        // Finds the first slot whose score is strictly lower than the run score; with scores 500,
        // 300, 100 and a run of 300 it picks index 2, so an equal score never displaces an older
        // entry.
        int selectionIndex = -1;
        for (int i = 0; i < m_LocalHighscores.Length; i++)
        {
            if (m_LocalHighscores[i].score < score)
            {
                selectionIndex = i;
                m_IsNewHighscore = true;
                break;
            }
        }

        if (selectionIndex != -1)
        {
            // Swapping downward from the last slot moves every entry from selectionIndex onward
            // one place down; the old last entry bubbles up to selectionIndex and is then
            // overwritten, so it drops out of the table.
            for (int k = m_LocalHighscores.Length - 1; k > selectionIndex; k--)
            {
                LocalHighscoresContainer temp = m_LocalHighscores[k];

                m_LocalHighscores[k] = m_LocalHighscores[k - 1];
                m_LocalHighscores[k - 1] = temp;
            }

            // Get Date
            string[] months = new string[12];
            months[0] = "January";
            months[1] = "February";
            months[2] = "March";
            months[3] = "April";
            months[4] = "May";
            months[5] = "June";
            months[6] = "July";
            months[7] = "August";
            months[8] = "September";
            months[9] = "October";
            months[10] = "November";
            months[11] = "December";
            System.DateTime date = System.DateTime.Now;
            string currentDate = months[date.Month - 1] + " " + date.Day + ", " + date.Year;

            m_LocalHighscores[selectionIndex].score = score;
            m_LocalHighscores[selectionIndex].date = currentDate;
            
            // Writes every entry back under "<index>_Highscores_<type>_Date" and "_Score", the
            // same keys LoadHighscores reads; a BoneType matching no case writes nothing.
            for (int k = 0; k < m_LocalHighscores.Length; k++)
            {
                switch (PlayerPrefs.GetString("BoneType"))
                {
                        case "Head":
                        {
                            PlayerPrefs.SetString("" + k + "_Highscores_Head_Date", m_LocalHighscores[k].date);
                            PlayerPrefs.SetInt("" + k + "_Highscores_Head_Score", m_LocalHighscores[k].score);
                            break;
                        }
                        case "Upper":
                        {
                            PlayerPrefs.SetString("" + k + "_Highscores_Upper_Date", m_LocalHighscores[k].date);
                            PlayerPrefs.SetInt("" + k + "_Highscores_Upper_Score", m_LocalHighscores[k].score);
                            break;
                        }
                        case "Lower":
                        {
                            PlayerPrefs.SetString("" + k + "_Highscores_Lower_Date", m_LocalHighscores[k].date);
                            PlayerPrefs.SetInt("" + k + "_Highscores_Lower_Score", m_LocalHighscores[k].score);
                            break;
                        }
                        case "All":
                        {
                            PlayerPrefs.SetString("" + k + "_Highscores_All_Date", m_LocalHighscores[k].date);
                            PlayerPrefs.SetInt("" + k + "_Highscores_All_Score", m_LocalHighscores[k].score);
                            break;
                        }
                }       
            }
        }
	}

    void Update()
    {
        // Set the scaling
        m_WidthScale = Screen.width / m_PreferredScreenSize.x;
        m_HeightScale = Screen.height / m_PreferredScreenSize.y;

        // Every style uses the height scale only, so text size tracks screen height regardless of
        // width.
        m_EndSkin.label.fontSize = (int)(m_FontSize * m_HeightScale);
        m_EndSkin.GetStyle("Button1").fontSize = (int)(m_FontSize * m_HeightScale);
        m_EndSkin.GetStyle("Button2").fontSize = (int)(m_FontSize * m_HeightScale);
        m_EndSkin.GetStyle("Inactive").fontSize = (int)(m_FontSize * m_HeightScale);

        m_EndMenuHeaderGUIStyle.fontSize = (int)(m_FontSize * m_HeightScale); 
    }

    void OnApplicationQuit()
    {
        // Quitting from this screen sets the flag to 1, while the Main Menu button sets it to 0
        // before loading.
        PlayerPrefs.SetInt("RenderSplashScreen", 1);
    }

    void OnGUI()
    {
        //========================//
        // Background
        //========================//
        GUI.DrawTexture(new Rect(0.0f, 0.0f, 720 * m_WidthScale, 80 * m_HeightScale), m_Spacer);
        for(int i = 0; i < 12; i++)
        {
            GUI.DrawTexture(new Rect(0.0f, (80 + 100 * i) * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_Spacer);
        }
        
        //========================//
        // Main Menu Text
        //========================//
        GUI.Label(new Rect(0.0f, 180 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- End -", m_EndMenuHeaderGUIStyle);

        //========================//
        // Buttons
        //========================//
        if (GUI.Button (new Rect (0.0f, 380 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Play Again", m_EndSkin.GetStyle("Button1"))) 
        {
            Application.LoadLevel("Gameplay");
            // Index 1 is played by Main Menu, so the sound-effect clip array needs at least two
            // entries.
            m_SfxAudioSources[0].Play();
        }

        if (GUI.Button (new Rect (0.0f, 480 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Main Menu", m_EndSkin.GetStyle("Button2"))) 
        {
            PlayerPrefs.SetInt("RenderSplashScreen", 0);
            Application.LoadLevel("Main Menu");
            m_SfxAudioSources[1].Play();
        }

        // The alignment is set on the shared skin label, and each GUI.Label uses whatever
        // alignment is current, so the centred banner, left-aligned captions and right-aligned
        // values depend on these resets staying in order.
        m_EndSkin.label.alignment = TextAnchor.MiddleCenter;

        if (m_IsNewHighscore)
        {
            GUI.DrawTexture(new Rect(0.0f * m_WidthScale, 680 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_NewHighscore);
            GUI.Label(new Rect(0.0f * m_WidthScale, 680 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- NEW HIGHSCORE -", m_EndSkin.label);
        }

        m_EndSkin.label.alignment = TextAnchor.MiddleLeft;

        //========================//
        // End Time
        //========================//
        GUI.DrawTexture(new Rect(0.0f, 780 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_EndTextures[0]);
        GUI.Label(new Rect(49 * m_WidthScale, 811 * m_HeightScale, 125 * m_WidthScale, 44 * m_HeightScale), "Time", m_EndSkin.label);
        GUI.DrawTexture(new Rect(327 * m_WidthScale, 806 * m_HeightScale, 323 * m_WidthScale, 50 * m_HeightScale), m_Box);

        //========================//
        // End Score
        //========================//
        GUI.DrawTexture(new Rect(0.0f, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_EndTextures[1]);
        GUI.Label(new Rect(49 * m_WidthScale, 911 * m_HeightScale, 125 * m_WidthScale, 44 * m_HeightScale), "Score", m_EndSkin.label);
        GUI.DrawTexture(new Rect(327 * m_WidthScale, 906 * m_HeightScale, 323 * m_WidthScale, 50 * m_HeightScale), m_Box);

       

        //========================//
        // Values
        //========================//
        m_EndSkin.label.alignment = TextAnchor.MiddleRight;
        
        string buffer = string.Empty;
        // Time is stored in seconds as a float and truncated before the integer division, so 125.7
        // becomes 2 minutes and 5 seconds, shown as "02:05".
        int minutes = (int)PlayerPrefs.GetFloat("Time") / 60;
        int seconds = (int)PlayerPrefs.GetFloat("Time") % 60;
        buffer += (minutes >= 10 ? "" : "0") + minutes + ":" + (seconds >= 10 ? "" : "0") + seconds;
        GUI.Label(new Rect(327 * m_WidthScale, 806 * m_HeightScale, 300 * m_WidthScale, 50 * m_HeightScale), buffer, m_EndSkin.label);
        // Shows the same stored score that Start compared against the table.
        GUI.Label(new Rect(327 * m_WidthScale, 906 * m_HeightScale, 300 * m_WidthScale, 50 * m_HeightScale), string.Empty + PlayerPrefs.GetInt("Score"), m_EndSkin.label);
    }

    /// <summary>
    /// Builds the key suffix from BoneType; for any other value the suffix stays "_Highscores_".
    /// </summary>
    private void LoadHighscores()
    {
        string suffix = "_Highscores_";
        switch(PlayerPrefs.GetString("BoneType"))
        {
            case "Head":
            {
                suffix += "Head";
                break;
            }
            case "Upper":
            {
                suffix += "Upper";
                break;
            }
            case "Lower":
            {
                suffix += "Lower";
                break;
            }
            case "All":
            {
                suffix += "All";
                break;
            }
        }

        for (int i = 0; i < m_LocalHighscores.Length; i++)
        {
            // Missing keys read as an empty string and 0, so empty slots rank as score 0 and any
            // positive run score beats them.
            m_LocalHighscores[i].date = PlayerPrefs.GetString("" + i + suffix + "_Date");
            m_LocalHighscores[i].score = PlayerPrefs.GetInt("" + i + suffix + "_Score");
        }
    }

    /// <summary>
    /// Reads only the first line as tab-separated pairs of score then date, filling
    /// m_LocalHighscores from index 0.
    /// </summary>
    private void LoadTextFile(string _Filename)
    {
        try
        {
            // Create an instance of StreamReader to read from a file.
            using(StreamReader sr = new StreamReader(_Filename, System.Text.Encoding.Default))
            {
                int index = 0;

                // Read the first line of the file.
                string line = sr.ReadLine();
                if (line != null)
                {
                    string[] data = line.Split("\t"[0]);
                    if (data.Length > 0)
                    {
                        LocalHighscoresContainer local;

                        // Stopping at Length - 1 ignores the empty field left by a trailing tab;
                        // "900\tA\t800\tB\t" splits into five fields and yields two entries, from
                        // i = 0 and i = 2.
                        for(int i = 0; i < data.Length - 1; i += 2)
                        {
                            // A non-numeric score or more than 25 pairs throws here, which sends
                            // control to the catch block.
                            local.score = int.Parse(data[i]);
                            local.date = data[i + 1];
                            m_LocalHighscores[index] = local;
                            index++;
                        }
                    }
                }
                //close the file
                sr.Close();
            }
        }
        catch(System.Exception)
        {
            print("Some shit broke");

            // Get Date
            string[] months = new string[12];
            months[0] = "January";
            months[1] = "February";
            months[2] = "March";
            months[3] = "April";
            months[4] = "May";
            months[5] = "June";
            months[6] = "July";
            months[7] = "August";
            months[8] = "September";
            months[9] = "October";
            months[10] = "November";
            months[11] = "December";

            for (int i = 0; i < m_LocalHighscores.Length; i++)
            {
                System.DateTime date = System.DateTime.Now;
                string currentDate = months[date.Month - 1] + " " + date.Day + ", " + date.Year;
                // Scores descend in steps of 100 from Length * 100; with 25 slots, index 0 gets
                // 2500 and index 24 gets 100.
                m_LocalHighscores[i].score = (m_LocalHighscores.Length - i) * 100;
                m_LocalHighscores[i].date = currentDate;
            }

            // Uses the same format the reader parses: one line of score, tab, date, tab for each
            // entry.
            string filebuffer = string.Empty;
            for (int i = 0; i < m_LocalHighscores.Length; i++)
            {
                filebuffer += m_LocalHighscores[i].score.ToString() + '\t' + m_LocalHighscores[i].date + '\t';
            }

            // The Highscores folder under persistentDataPath is created first so File.WriteAllText
            // has a directory to write into.
            if (!Directory.Exists(Application.persistentDataPath + "/Highscores"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/Highscores");
            }

            // Each bone type maps to its own file name; any other value writes no file.
            switch (PlayerPrefs.GetString("BoneType"))
            {
                case "Head":
                {
                    File.WriteAllText(Application.persistentDataPath + "/Highscores/" + "Head" + ".txt", filebuffer);
                    break;
                }
                case "Upper":
                {
                    File.WriteAllText(Application.persistentDataPath + "/Highscores/" + "UpperExtremities" + ".txt", filebuffer);
                    break;
                }
                case "Lower":
                {
                    File.WriteAllText(Application.persistentDataPath + "/Highscores/" + "LowerExtremities" + ".txt", filebuffer);
                    break;
                }
                case "All":
                {
                    File.WriteAllText(Application.persistentDataPath + "/Highscores/" + "AllBones" + ".txt", filebuffer);
                    break;
                }
                default:
                {
                    break;
                }
            }
        }
    }
}
