/*
 * Runs the front-end menu as a state machine keyed on m_State. Start seeds first-run PlayerPrefs
 * defaults, builds one AudioSource per clip, and loads and name-sorts the bone textures. Update
 * refreshes the layout scales, advances the splash and credits timers, clamps highscore scrolling
 * and treats Escape as a back key. OnGUI then draws whichever screen m_State names, in a
 * 720-by-1280 reference space multiplied by m_WidthScale and m_HeightScale. Choices reach the
 * Gameplay scene through the GameMode and BoneType PlayerPrefs keys, and highscores are read per
 * category from indexed PlayerPrefs keys.
 */
using UnityEngine;
using System.IO;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Each value picks one case in Update, for input, timers and scroll limits, and one in OnGUI,
    /// for drawing. Screens change by assigning this field, so moving to a screen takes effect on
    /// the next Update and OnGUI pass.
    /// </summary>
    public enum State
    {
        SplashScreen,
        MainMenu,
        LevelSelect,
        GameMode,
        Options,
        Credits,
        FlashCardsSelect,
        FlashCards,
        HighScoresSelect,
        HighScores
    }

    /// <summary>
    /// Category shown by the flash card view. It is set together with m_RenderBones in
    /// RenderFlashCardsSelect and read in RenderFlashCards to choose the header text.
    /// </summary>
    public enum FlashCards
    {
        Head,
        Upper,
        Lower,
        All
    }

    /// <summary>
    /// Category for the highscore view. LoadHighscores turns it into the PlayerPrefs key suffix,
    /// and RenderHighscores turns it into the header text.
    /// </summary>
    public enum Highscores
    {
        Head,
        Upper,
        Lower,
        All
    }

    public struct HighscoresContainer
    {
        public string name;
        public string school;
        public int score;
    }

    /// <summary>
    /// One row of the local table: the date text shown beside a score, as read from PlayerPrefs
    /// keys or from a tab-separated file.
    /// </summary>
    public struct LocalHighscoresContainer
    {
        public string date;
        public int score;
    }

    /// <summary>
    /// Each time a view that removed it is left, this is instantiated and given the name and tag
    /// Girder. Entering the flash card, highscore and credits views finds it by that tag and
    /// destroys it.
    /// </summary>
    public GameObject m_GirderPrefab;

    public GUISkin m_MainMenuSkin;

    public GUISkin m_HighscoresSkin;

    public Texture2D m_Background;
    public Texture2D m_Header;
    public Texture2D m_Footer;
    public Texture2D m_BackButtonArrow;

    public Texture2D[] m_SplashScreenTextures;
    public Texture2D[] m_MainMenuTextures;
    public Texture2D[] m_LevelSelectTextures;
    public Texture2D[] m_OptionsTextures;
    public Texture2D[] m_CreditsTextures;
    public Texture2D[] m_FlashCardsSelectTextures;
    public Texture2D[] m_FlashCardsTextures;
    public Texture2D[] m_HighscoresSelectTextures;
    public Texture2D[] m_HighscoresTextures;

    private Texture2D[] m_HeadBones;
    private Texture2D[] m_UpperBones;
    private Texture2D[] m_LowerBones;
    private Texture2D[] m_AllBones;
    /// <summary>
    /// Holds whichever of the four sorted bone arrays the flash card category picked. Array
    /// assignment shares the same object rather than copying it, so m_Bone indexes straight into
    /// that sorted list.
    /// </summary>
    private Texture2D[] m_RenderBones;

    public bool m_Default = false;
    /// <summary>
    /// Index of the current flash card in m_RenderBones. The wrap-around in RenderFlashCards keeps
    /// it within 0..Length-1, and each category choice resets it to 0.
    /// </summary>
    public int m_Bone;
    /// <summary>
    /// Reference resolution the layout numbers assume. Each scale is the real screen size divided
    /// by this value, so both components must be nonzero.
    /// </summary>
    public Vector2 m_PreferredScreenSize;
    public int m_FontSize;
    public int m_HeaderFontSize;
    public int m_FlashCardBoneNameFontSize;
    /// <summary>
    /// Both volumes use the 0..100 range the option sliders produce. They are divided by 100 before
    /// being handed to AudioSource.volume, which expects 0..1.
    /// </summary>
    public float m_MusicVolume;
    public float m_SfxVolume;
    public bool m_TutorialOn;
    /// <summary>
    /// True while m_LocalHighscores is held in the reverse of its stored order. The sort button
    /// flips this flag and reverses the array at the same time, and LoadHighscores clears it.
    /// </summary>
    public bool m_HighscoresSort = false;
    public State m_State;
    public Highscores m_HighscoresSelect;
    public FlashCards m_FlashCardsSelect;
    public HighscoresContainer[] m_Highscores;
    public float m_SplashScreenShowTime;
    public int m_NumHighscores;
    /// <summary>
    /// Reference-space y of the first highscore row, with later rows following at 100-unit steps.
    /// Update keeps it between 180 and 180 - (Length - 10) * 100.
    /// </summary>
    public float m_HighscoresOffset;
    public float m_HighscoresScrollRate;
    private float m_SplashScreenTimer;
    private float m_WidthScale;
    private float m_HeightScale;
    /// <summary>
    /// Start builds one AudioSource per clip. By use, 0 loops as music, 0 and 1 follow the music
    /// volume, 2 and up follow the SFX volume, 2 plays on forward clicks and 3 on back or exit. The
    /// code therefore indexes at least four clips.
    /// </summary>
    public AudioClip[] m_AudioClips;
    private AudioSource[] m_AudioSources;
    public bool m_RenderHeaderWithoutText = false;
    /// <summary>
    /// Index into m_SplashScreenTextures of the image being shown. The splash timer in Update
    /// advances it.
    /// </summary>
    private int m_RenderSplashScreen;
    /// <summary>
    /// Top of the credits image in reference units. It falls as the image scrolls up, and is set to
    /// m_CreditsResetYPosition on entering credits and again once the image has left the top.
    /// </summary>
    public float m_CreditsYPosition;
    public float m_CreditsResetYPosition;
    public int m_CreditsScrollRate;
    public GUIStyle m_HeaderGUIStyle;
    /// <summary>
    /// Start fixes this at 25 entries. LoadHighscores fills it for the chosen category, and the
    /// sort button reverses it in place.
    /// </summary>
    public LocalHighscoresContainer[] m_LocalHighscores;

    /// <summary>
    /// Runs once before the menu draws. It decides whether to skip the splash, seeds defaults when
    /// required, then sets up audio, scaling and the sorted bone arrays that the flash card views
    /// index into.
    /// </summary>
    void Start()
    {
        // GetInt yields 0 for an absent key. Until OnApplicationQuit has written 1, the menu
        // therefore starts at MainMenu instead of the inspector's starting state.
        if (PlayerPrefs.GetInt("RenderSplashScreen") == 0)
        {
            m_State = State.MainMenu;
        }

        // Allocated before the default block because its Length of 25 sets how many default rows
        // are written for each category.
        m_LocalHighscores = new LocalHighscoresContainer[25];

        // m_Default forces the stored volumes and all four default score tables to be rewritten
        // even on later runs. Otherwise this happens only while FirstTimePlaying is still 0.
        if (m_Default || PlayerPrefs.GetInt("FirstTimePlaying") == 0)
        {
            // The inspector volumes become the stored defaults here. Either way they are read back
            // from PlayerPrefs a few lines below.
            PlayerPrefs.SetFloat("MusicVolume", m_MusicVolume);
            PlayerPrefs.SetFloat("SFXVolume", m_SfxVolume);
            PlayerPrefs.SetInt("FirstTimePlaying", 1);
            for (int i = 0; i < m_LocalHighscores.Length; i++)
            {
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

                // DateTime.Month runs 1..12, hence the -1, so a month value of 3 picks months[2],
                // March. The text takes the form Month Day, Year.
                string dateString = months[date.Month - 1] + " " + date.Day + ", " + date.Year;
                // Defaults descend so that row 0 is the highest. With 25 rows, i = 0 gives 2500
                // and i = 24 gives 100.
                int defaultScore = (m_LocalHighscores.Length - i) * 100;

                // Keys are the index, then _Highscores_, the category, then _Date or _Score, for
                // example 0_Highscores_Head_Score. LoadHighscores rebuilds exactly these names, so
                // both places must change together.
                PlayerPrefs.SetString(string.Empty + i + "_Highscores_Head_Date", dateString);
                PlayerPrefs.SetInt(string.Empty + i + "_Highscores_Head_Score", defaultScore);

                PlayerPrefs.SetString(string.Empty + i + "_Highscores_Upper_Date", dateString);
                PlayerPrefs.SetInt(string.Empty + i + "_Highscores_Upper_Score", defaultScore);

                PlayerPrefs.SetString(string.Empty + i + "_Highscores_Lower_Date", dateString);
                PlayerPrefs.SetInt(string.Empty + i + "_Highscores_Lower_Score", defaultScore);

                PlayerPrefs.SetString(string.Empty + i + "_Highscores_All_Date", dateString);
                PlayerPrefs.SetInt(string.Empty + i + "_Highscores_All_Score", defaultScore);
            }
        }

        // Read back from PlayerPrefs so that values saved by the options screen on earlier runs
        // replace the inspector values.
        m_MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
        m_SfxVolume = PlayerPrefs.GetFloat("SFXVolume");

        m_AudioSources = new AudioSource[m_AudioClips.Length];
        for (int i = 0; i < m_AudioSources.Length; i++)
        {
            // Each source lives on its own child object named after its clip. Being a child, it
            // goes away when this menu object is destroyed.
            GameObject go = new GameObject(m_AudioClips[i].name);
            go.transform.parent = this.gameObject.transform;
            m_AudioSources[i] = go.AddComponent<AudioSource>();
            m_AudioSources[i].clip = m_AudioClips[i];
        }

        // Dividing by 100 maps the 0..100 setting onto the AudioSource range of 0..1; for example,
        // 75 gives 0.75.
        m_AudioSources[0].volume = m_MusicVolume / 100;
        m_AudioSources[1].volume = m_MusicVolume / 100;

        for (int i = 2; i < m_AudioSources.Length; i++)
        {
            m_AudioSources[i].volume = m_SfxVolume / 100;
        }

        // Only source 0 is started here. It loops as the menu music.
        m_AudioSources[0].loop = true;
        m_AudioSources[0].Play();

        // The first splash image gets the full show time before the countdown in Update begins.
        m_SplashScreenTimer = m_SplashScreenShowTime;
        m_RenderSplashScreen = 0;

        // Uses the same formula as Update. With a preferred size of 720 by 1280 on a 1080 by 1920
        // screen, both scales come out as 1.5, so a reference y of 680 draws at 1020.
        m_WidthScale = Screen.width / m_PreferredScreenSize.x;
        m_HeightScale = Screen.height / m_PreferredScreenSize.y;

        m_Bone = 0;

        // Resources.LoadAll returns every Texture2D under these folders of a Resources directory.
        // The type filter is what makes the casts to Texture2D below hold.
        Object[] heads = Resources.LoadAll("Bone Images/Head", typeof(Texture2D));
        Object[] lowers = Resources.LoadAll("Bone Images/Lower", typeof(Texture2D));
        Object[] uppers = Resources.LoadAll("Bone Images/Upper", typeof(Texture2D));

        m_HeadBones = new Texture2D[heads.Length];
        m_LowerBones = new Texture2D[lowers.Length];
        m_UpperBones = new Texture2D[uppers.Length];
        m_AllBones = new Texture2D[heads.Length + lowers.Length + uppers.Length];

        for (int i = 0; i < m_HeadBones.Length; i++)
        {
            m_HeadBones[i] = (Texture2D)heads[i];
        }

        for (int i = 0; i < m_LowerBones.Length; i++)
        {
            m_LowerBones[i] = (Texture2D)lowers[i];
        }

        for (int i = 0; i < m_UpperBones.Length; i++)
        {
            m_UpperBones[i] = (Texture2D)uppers[i];
        }

        //Bubble sort Head bones
        for (int i = 0; i < m_HeadBones.Length; i++)
        {
            // For each i, every j is compared, and the two entries swap whenever name i sorts
            // before name j, ignoring case. This pairwise pass leaves the array in ascending
            // order; for example, b, a, c ends as a, b, c.
            for (int j = 0; j < m_HeadBones.Length; j++)
            {
                if (string.Compare(m_HeadBones[i].name, m_HeadBones[j].name, true) < 0)
                {
                    Texture2D temp = m_HeadBones[i];
                    m_HeadBones[i] = m_HeadBones[j];
                    m_HeadBones[j] = temp;
                    // Stepping j back repeats the comparison at the same j. Position i now holds
                    // the later name, so no second swap happens and the scan moves on.
                    j--;
                }
            }
        }

        //Bubble sort Upper bones
        for (int i = 0; i < m_UpperBones.Length; i++)
        {
            // Same ascending, case-insensitive pass as the head list, applied to the
            // upper-extremity textures.
            for (int j = 0; j < m_UpperBones.Length; j++)
            {
                if (string.Compare(m_UpperBones[i].name, m_UpperBones[j].name, true) < 0)
                {
                    Texture2D temp = m_UpperBones[i];
                    m_UpperBones[i] = m_UpperBones[j];
                    m_UpperBones[j] = temp;
                    j--;
                }
            }
        }

        //Bubble sort Lower bones
        for (int i = 0; i < m_LowerBones.Length; i++)
        {
            // Same ascending, case-insensitive pass again, for the lower-extremity textures.
            for (int j = 0; j < m_LowerBones.Length; j++)
            {
                if (string.Compare(m_LowerBones[i].name, m_LowerBones[j].name, true) < 0)
                {
                    Texture2D temp = m_LowerBones[i];
                    m_LowerBones[i] = m_LowerBones[j];
                    m_LowerBones[j] = temp;
                    j--;
                }
            }
        }

        //Bubble sort all bones
        m_AllBones = new Texture2D[m_HeadBones.Length + m_UpperBones.Length + m_LowerBones.Length];
        // counter is the next free slot in the merged array. After the three copies it equals
        // m_AllBones.Length.
        int counter = 0;
        for (int i = 0; i < m_HeadBones.Length; i++)
        {
            m_AllBones[counter++] = m_HeadBones[i];
        }
        for (int i = 0; i < m_UpperBones.Length; i++)
        {
            m_AllBones[counter++] = m_UpperBones[i];
        }
        for (int i = 0; i < m_LowerBones.Length; i++)
        {
            m_AllBones[counter++] = m_LowerBones[i];
        }

        counter = 0;
        // Re-sorts the merged list with the same pairwise pass, so All Bones is alphabetical
        // across categories rather than grouped by them.
        for (; counter < m_AllBones.Length; counter++)
        {
            for (int i = 0; i < m_AllBones.Length; i++)
            {
                if (string.Compare(m_AllBones[counter].name, m_AllBones[i].name, true) < 0)
                {
                    Texture2D temp = m_AllBones[counter];
                    m_AllBones[counter] = m_AllBones[i];
                    m_AllBones[i] = temp;
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// Per-frame logic for the current screen: it rescales for resolution changes, advances timers
    /// and scroll positions, and handles Escape.
    /// </summary>
    void Update()
    {
        // Recomputed every frame so the layout follows a resized window or a rotated screen.
        m_WidthScale = Screen.width / m_PreferredScreenSize.x;
        m_HeightScale = Screen.height / m_PreferredScreenSize.y;

        if (Input.GetKeyUp(KeyCode.Tab))
        {
            m_RenderHeaderWithoutText = !m_RenderHeaderWithoutText;
        }

        switch (m_State)
        {
            case State.SplashScreen:
                // Counts down the show time of the current image. At zero, the next image is
                // chosen and the timer is refilled.
                m_SplashScreenTimer -= Time.deltaTime;
                if (m_SplashScreenTimer <= 0)
                {
                    m_RenderSplashScreen++;
                    // The state changes in the same Update in which the index reaches the array
                    // length. RenderSplashScreen therefore never indexes past the last image.
                    if (m_RenderSplashScreen >= m_SplashScreenTextures.Length)
                    {
                        m_State = State.MainMenu;
                        // A Girder appears when the main menu first shows after the splash
                        // sequence.
                        GameObject girder = (GameObject)GameObject.Instantiate(m_GirderPrefab);
                        girder.name = "Girder";
                        girder.tag = "Girder";
                    }
                    m_SplashScreenTimer = m_SplashScreenShowTime;
                }
                break;
            case State.MainMenu:
                // Escape on the main menu ends the app. Every other screen handled here maps
                // Escape to the same target as its on-screen Back button.
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    Application.Quit();
                }
                break;
            case State.LevelSelect:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    m_State = State.MainMenu;
                }
                break;
            case State.Options:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    m_State = State.MainMenu;
                }
                break;
            case State.Credits:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    // Credits, flash cards and highscores destroy the Girder on entry. Leaving
                    // them therefore spawns a new one, as their on-screen back buttons also do.
                    m_State = State.Options;
                    GameObject girder = (GameObject)GameObject.Instantiate(m_GirderPrefab);
                    girder.name = "Girder";
                    girder.tag = "Girder";
                }
                // Scrolling is in reference units per second; with a rate of 50, the image rises
                // 50 units each second before scaling.
                m_CreditsYPosition -= Time.deltaTime * m_CreditsScrollRate;
                // Wraps once the image's bottom edge has passed the top, meaning its y is at or
                // below minus its own height. For example, a 3000-pixel-high image wraps when y
                // reaches -3000.
                if (m_CreditsYPosition <= -m_CreditsTextures[1].height)
                {
                    m_CreditsYPosition = m_CreditsResetYPosition;
                }
                break;
            case State.FlashCardsSelect:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    m_State = State.MainMenu;
                }
                break;
            case State.FlashCards:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    m_State = State.FlashCardsSelect;
                    GameObject girder = (GameObject)GameObject.Instantiate(m_GirderPrefab);
                    girder.name = "Girder";
                    girder.tag = "Girder";
                }
                break;
            case State.HighScoresSelect:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    m_State = State.MainMenu;
                }
                break;
            case State.HighScores:
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    m_State = State.HighScoresSelect;
                    GameObject girder = (GameObject)GameObject.Instantiate(m_GirderPrefab);
                    girder.name = "Girder";
                    girder.tag = "Girder";
                }
                // Clamps the highscore scroll to at most 180, where row 0 sits just below the sort
                // bar that spans 100..180.
                m_HighscoresOffset = m_HighscoresOffset > 180f ? 180f : m_HighscoresOffset;
                // The lower bound is 180 - (25 - 10) * 100 = -1320. There the last row sits at
                // -1320 + 24 * 100 = 1080 and ends at 1180, where the footer begins. The scroll
                // buttons change the offset in OnGUI, so a step past either limit is pulled back
                // on the next Update.
                m_HighscoresOffset = m_HighscoresOffset < 180 - (m_LocalHighscores.Length - 10) * 100 ? 180 - (m_LocalHighscores.Length - 10) * 100 : m_HighscoresOffset;
                break;
        }
    }

    /// <summary>
    /// Writes 1 so that Start on later launches keeps the inspector's starting state instead of
    /// jumping straight to MainMenu.
    /// </summary>
    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("RenderSplashScreen", 1);
    }

    /// <summary>
    /// Draws the shared header and footer, resets the shared skin styles, then dispatches to the
    /// renderer for the current state.
    /// </summary>
    void OnGUI()
    {
        //Header
        GUI.DrawTexture(new Rect(0, 0 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_Header);

        //Footer
        GUI.DrawTexture(new Rect(0, 1180 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_Footer);

        // Font sizes follow the height scale and truncate to int; for example, a base of 40 at
        // scale 1.5 gives 60. They are reset every call because RenderFlashCards and
        // RenderHighscores change label sizes.
        m_MainMenuSkin.label.fontSize = (int)(m_FontSize * m_HeightScale);
        m_MainMenuSkin.GetStyle("Button1").fontSize = (int)(m_FontSize * m_HeightScale);
        m_MainMenuSkin.GetStyle("Button2").fontSize = (int)(m_FontSize * m_HeightScale);
        m_MainMenuSkin.GetStyle("Button3").fontSize = (int)(m_FontSize * m_HeightScale);
        m_MainMenuSkin.GetStyle("Button4").fontSize = (int)(m_FontSize * m_HeightScale);
        m_MainMenuSkin.GetStyle("Button5").fontSize = (int)(m_FontSize * m_HeightScale);
        m_MainMenuSkin.GetStyle("Inactive").fontSize = (int)(m_FontSize * m_HeightScale);
        m_MainMenuSkin.GetStyle("ButtonBack").fontSize = (int)(m_FontSize * m_HeightScale);

        m_HeaderGUIStyle.fontSize = (int)(m_HeaderFontSize * m_HeightScale);

        // Button alignment and offsets are forced back to centred and unshifted on every call, so
        // each screen starts its pass from the same look.
        m_MainMenuSkin.GetStyle("Button1").alignment = TextAnchor.MiddleCenter;
        m_MainMenuSkin.GetStyle("Button2").alignment = TextAnchor.MiddleCenter;
        m_MainMenuSkin.GetStyle("Button3").alignment = TextAnchor.MiddleCenter;
        m_MainMenuSkin.GetStyle("Button4").alignment = TextAnchor.MiddleCenter;
        m_MainMenuSkin.GetStyle("Button5").alignment = TextAnchor.MiddleCenter;
        m_MainMenuSkin.GetStyle("Inactive").alignment = TextAnchor.MiddleCenter;
        m_MainMenuSkin.GetStyle("ButtonBack").alignment = TextAnchor.MiddleCenter;

        m_MainMenuSkin.GetStyle("Button1").contentOffset = new Vector2(0f, 0f);
        m_MainMenuSkin.GetStyle("Button2").contentOffset = new Vector2(0f, 0f);
        m_MainMenuSkin.GetStyle("Button3").contentOffset = new Vector2(0f, 0f);
        m_MainMenuSkin.GetStyle("Button4").contentOffset = new Vector2(0f, 0f);
        m_MainMenuSkin.GetStyle("Button5").contentOffset = new Vector2(0f, 0f);
        m_MainMenuSkin.GetStyle("Inactive").contentOffset = new Vector2(0f, 0f);
        m_MainMenuSkin.GetStyle("ButtonBack").contentOffset = new Vector2(0f, 0f);

        // RenderOptions moves the shared label to MiddleLeft with a 100-unit indent. Restoring it
        // here keeps that look from carrying over to other screens.
        m_MainMenuSkin.label.alignment = TextAnchor.MiddleCenter;
        m_MainMenuSkin.label.contentOffset = new Vector2(0f, 0f);

        // Only the current screen's renderer runs. Button clicks are read inside these methods, so
        // only the visible screen reacts to them.
        switch (m_State)
        {
            case State.SplashScreen:
                RenderSplashScreen();
                break;
            case State.MainMenu:
                RenderMainMenu();
                break;
            case State.LevelSelect:
                RenderLevelSelect();
                break;
            case State.GameMode:
                RenderGameMode();
                break;
            case State.Options:
                RenderOptions();
                break;
            case State.Credits:
                RenderCredits();
                break;
            case State.FlashCardsSelect:
                RenderFlashCardsSelect();
                break;
            case State.FlashCards:
                RenderFlashCards();
                break;
            case State.HighScoresSelect:
                RenderHighscoresSelect();
                break;
            case State.HighScores:
                RenderHighscores();
                break;
        }
    }

    /// <summary>
    /// Fills the whole 720-by-1280 reference canvas with the current splash image, covering the
    /// header and footer drawn before it.
    /// </summary>
    void RenderSplashScreen()
    {
        GUI.DrawTexture(new Rect(0, 0, 720 * m_WidthScale, 1280 * m_HeightScale), m_SplashScreenTextures[m_RenderSplashScreen]);
    }

    /// <summary>
    /// Stacks five full-width buttons at 100-unit steps from y 680, plus an exit icon in the
    /// footer. Each click sets the next state or action and plays the forward sound.
    /// </summary>
    void RenderMainMenu()
    {
        GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Main Menu -", m_HeaderGUIStyle);

        // Drawn over the shared footer at the same position, so this screen shows its own footer
        // image.
        GUI.DrawTexture( new Rect(0, 1180 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_MainMenuTextures[1] );
        
        if (GUI.Button(new Rect(0, 680 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Start", m_MainMenuSkin.GetStyle("Button1")))
        {
            m_State = State.LevelSelect;
            // Start goes straight to category choice with the game mode set to Endless, without
            // passing through the game mode screen.
            PlayerPrefs.SetString("GameMode", "Endless");
            m_AudioSources[2].Play();
        }

        if (GUI.Button(new Rect(0, 780 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Options", m_MainMenuSkin.GetStyle("Button2")))
        {
            m_State = State.Options;
            m_AudioSources[2].Play();
        }

        if (GUI.Button(new Rect(0, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Flash Cards", m_MainMenuSkin.GetStyle("Button3")))
        {
            m_State = State.FlashCardsSelect;
            m_AudioSources[2].Play();
        }

        if (GUI.Button(new Rect(0, 980 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Highscores", m_MainMenuSkin.GetStyle("Button4")))
        {
            m_State = State.HighScoresSelect;
            m_AudioSources[2].Play();
        }

        if (GUI.Button(new Rect(0, 1080 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "More Games", m_MainMenuSkin.GetStyle("Button5")))
        {
            ShowMoreGames();
            m_AudioSources[2].Play();
        }

        // The exit icon sits inside the footer at reference x 646. It plays the back sound before
        // quitting.
        if (GUI.Button(new Rect(646 * m_WidthScale, 1204 * m_HeightScale, 54 * m_WidthScale, 52 * m_HeightScale), string.Empty, m_MainMenuSkin.GetStyle("Exit")))
        {
            m_AudioSources[3].Play();
            Application.Quit();
        }
    }

    /// <summary>
    /// Only the Endless button moves on to category choice. The other three buttons store their
    /// mode string under GameMode and leave m_State unchanged.
    /// </summary>
    void RenderGameMode()
    {
        GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Select Game Mode -", m_HeaderGUIStyle);

        if (GUI.Button(new Rect(0, 680 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Endless", m_MainMenuSkin.GetStyle("Button1")))
        {
            PlayerPrefs.SetString("GameMode", "Endless");
            m_State = State.LevelSelect;
            m_AudioSources[2].Play();
        }

        if (GUI.Button(new Rect(0, 780 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Score Attack", m_MainMenuSkin.GetStyle("Button2")))
        {
            PlayerPrefs.SetString("GameMode", "Score Attack");
            m_AudioSources[2].Play();
        }

        if (GUI.Button(new Rect(0, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Time Attack", m_MainMenuSkin.GetStyle("Button3")))
        {
            PlayerPrefs.SetString("GameMode", "Time Attack");
            m_AudioSources[2].Play();
        }

        if (GUI.Button(new Rect(0, 980 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Time Trial", m_MainMenuSkin.GetStyle("Button4")))
        {
            PlayerPrefs.SetString("GameMode", "Time Trial");
            m_AudioSources[2].Play();
        }

        if (GUI.Button(new Rect(0, 1080 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Back", m_MainMenuSkin.GetStyle("ButtonBack")))
        {
            m_State = State.MainMenu;
            m_AudioSources[3].Play();
        }

        // The arrow is drawn after the Back button so that it appears on top of it.
        GUI.DrawTexture(new Rect(206 * m_WidthScale, 1111 * m_HeightScale, 78 * m_WidthScale, 38 * m_HeightScale), m_BackButtonArrow);
    }

    /// <summary>
    /// Each category button stores Head, Upper, Lower or All under BoneType and loads the Gameplay
    /// scene. The choice is passed only through PlayerPrefs.
    /// </summary>
    void RenderLevelSelect()
    {
        GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Select Category -", m_HeaderGUIStyle);

        if (GUI.Button(new Rect(0, 680 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Head", m_MainMenuSkin.GetStyle("Button1")))
        {
            PlayerPrefs.SetString("BoneType", "Head");
            Application.LoadLevel("Gameplay");
            m_AudioSources[2].Play();
        }

        if (GUI.Button(new Rect(0, 780 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Upper Extremities", m_MainMenuSkin.GetStyle("Button2")))
        {
            PlayerPrefs.SetString("BoneType", "Upper");
            Application.LoadLevel("Gameplay");
            m_AudioSources[2].Play();
        }

        if (GUI.Button(new Rect(0, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Lower Extremities", m_MainMenuSkin.GetStyle("Button3")))
        {
            PlayerPrefs.SetString("BoneType", "Lower");
            Application.LoadLevel("Gameplay");
            m_AudioSources[2].Play();
        }

        if (GUI.Button(new Rect(0, 980 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "All Bones", m_MainMenuSkin.GetStyle("Button4")))
        {
            PlayerPrefs.SetString("BoneType", "All");
            Application.LoadLevel("Gameplay");
            m_AudioSources[2].Play();
        }

        if (GUI.Button(new Rect(0, 1080 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Back", m_MainMenuSkin.GetStyle("ButtonBack")))
        {
            m_State = State.MainMenu;
            m_AudioSources[3].Play();
        }

        GUI.DrawTexture(new Rect(206 * m_WidthScale, 1111 * m_HeightScale, 78 * m_WidthScale, 38 * m_HeightScale), m_BackButtonArrow);
    }

    /// <summary>
    /// Shows music and SFX sliders that apply and store the volume on every GUI pass, plus Credits
    /// and Back buttons.
    /// </summary>
    void RenderOptions()
    {
        GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Options -", m_HeaderGUIStyle);

        // Left-aligns the row labels and indents them by 100 reference units. OnGUI restores
        // centre alignment on its next call.
        m_MainMenuSkin.label.alignment = TextAnchor.MiddleLeft;
        m_MainMenuSkin.label.contentOffset = new Vector2(100f * m_WidthScale, 0f);

        m_MainMenuSkin.horizontalSliderThumb.fixedWidth = 16 * m_WidthScale;
        m_MainMenuSkin.horizontalSliderThumb.fixedHeight = 40 * m_HeightScale;

        // An empty inactive-style button serves as a blank first row. Its click result is not
        // read.
        GUI.Button(new Rect(0, 680 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), string.Empty, m_MainMenuSkin.GetStyle("Inactive"));

        GUI.DrawTexture(new Rect(0, 780 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_OptionsTextures[2]);

        GUI.Label(new Rect(0f, 780 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Music", m_MainMenuSkin.label);

        // The slider spans x 260..660 in reference units and returns 0..100. The value is applied
        // to music sources 0 and 1 and written to PlayerPrefs on every pass.
        m_MusicVolume = GUI.HorizontalSlider(new Rect(260 * m_WidthScale, 810 * m_HeightScale, 400 * m_WidthScale, 40 * m_HeightScale), m_MusicVolume, 0f, 100f, m_MainMenuSkin.horizontalSlider, m_MainMenuSkin.horizontalSliderThumb);
        m_AudioSources[0].volume = m_MusicVolume / 100;
        m_AudioSources[1].volume = m_MusicVolume / 100;
        PlayerPrefs.SetFloat("MusicVolume", m_MusicVolume);
        // The fill bar width follows the value, 400 * volume / 100, so a volume of 25 draws a
        // 100-unit bar from the slider's left edge.
        GUI.DrawTexture(new Rect(260 * m_WidthScale, 810 * m_HeightScale, 400 * m_WidthScale * m_MusicVolume / 100f, 40 * m_HeightScale), m_OptionsTextures[6]);

        GUI.DrawTexture(new Rect(0, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_OptionsTextures[3]);

        GUI.Label(new Rect(0, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "SFX", m_MainMenuSkin.label);

        m_SfxVolume = GUI.HorizontalSlider(new Rect(260 * m_WidthScale, 910 * m_HeightScale, 400 * m_WidthScale, 40 * m_HeightScale), m_SfxVolume, 0f, 100f, m_MainMenuSkin.horizontalSlider, m_MainMenuSkin.horizontalSliderThumb);
        // Sources 2 and up are the effects, the same split Start uses.
        for (int i = 2; i < m_AudioSources.Length; i++)
        {
            m_AudioSources[i].volume = m_SfxVolume / 100;
        }
        PlayerPrefs.SetFloat("SFXVolume", m_SfxVolume);
        GUI.DrawTexture(new Rect(260 * m_WidthScale, 910 * m_HeightScale, 400 * m_WidthScale * m_SfxVolume / 100f, 40 * m_HeightScale), m_OptionsTextures[6]);

        if (GUI.Button(new Rect(0, 980 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Credits", m_MainMenuSkin.GetStyle("Button4")))
        {
            m_State = State.Credits;
            m_AudioSources[2].Play();
            // Credits restart from the reset position each time they open, and the Girder is
            // removed while they scroll.
            m_CreditsYPosition = m_CreditsResetYPosition;
            GameObject.DestroyObject(GameObject.FindGameObjectWithTag("Girder"));
        }

        if (GUI.Button(new Rect(0, 1080 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Back", m_MainMenuSkin.GetStyle("ButtonBack")))
        {
            m_State = State.MainMenu;
            m_AudioSources[3].Play();
        }

        GUI.DrawTexture(new Rect(206 * m_WidthScale, 1111 * m_HeightScale, 78 * m_WidthScale, 38 * m_HeightScale), m_BackButtonArrow);
    }

    /// <summary>
    /// Draws the scrolling credits image first, then draws the header, title, arrow and footer over
    /// it, so the image scrolls beneath them.
    /// </summary>
    void RenderCredits()
    {
        // The height is the texture's pixel height times the height scale. Index 1 is the same
        // image that Update measures when deciding to wrap.
        GUI.DrawTexture(new Rect(0, m_CreditsYPosition * m_HeightScale, 720 * m_WidthScale, m_CreditsTextures[1].height * m_HeightScale), m_CreditsTextures[1]);

        if (GUI.Button(new Rect(0, 1080 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Back", m_MainMenuSkin.GetStyle("ButtonBack")))
        {
            m_State = State.Options;
            m_AudioSources[3].Play();
            // Respawns the Girder that was destroyed when credits opened.
            GameObject girder = (GameObject)GameObject.Instantiate(m_GirderPrefab);
            girder.name = "Girder";
            girder.tag = "Girder";
        }

        GUI.DrawTexture(new Rect(0, 0 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_Header);

        GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Credits -", m_HeaderGUIStyle);

        GUI.DrawTexture(new Rect(206 * m_WidthScale, 1111 * m_HeightScale, 78 * m_WidthScale, 38 * m_HeightScale), m_BackButtonArrow);

        //Footer
        GUI.DrawTexture(new Rect(0, 1180 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_Footer);
    }

    /// <summary>
    /// Each category button points m_RenderBones at that sorted array, starts at card 0 and removes
    /// the Girder before switching to the flash card view.
    /// </summary>
    void RenderFlashCardsSelect()
    {
        GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Select Category -", m_HeaderGUIStyle);

        if (GUI.Button(new Rect(0, 680 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Head", m_MainMenuSkin.GetStyle("Button1")))
        {
            m_State = State.FlashCards;
            m_FlashCardsSelect = FlashCards.Head;
            m_RenderBones = m_HeadBones;
            m_Bone = 0;
            m_AudioSources[2].Play();
            GameObject.DestroyObject(GameObject.FindGameObjectWithTag("Girder"));
        }

        if (GUI.Button(new Rect(0, 780 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Upper Extremities", m_MainMenuSkin.GetStyle("Button2")))
        {
            m_State = State.FlashCards;
            m_FlashCardsSelect = FlashCards.Upper;
            m_RenderBones = m_UpperBones;
            m_Bone = 0;
            m_AudioSources[2].Play();
            GameObject.DestroyObject(GameObject.FindGameObjectWithTag("Girder"));
        }

        if (GUI.Button(new Rect(0, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Lower Extremities", m_MainMenuSkin.GetStyle("Button3")))
        {
            m_State = State.FlashCards;
            m_FlashCardsSelect = FlashCards.Lower;
            m_RenderBones = m_LowerBones;
            m_Bone = 0;
            m_AudioSources[2].Play();
            GameObject.DestroyObject(GameObject.FindGameObjectWithTag("Girder"));
        }

        if (GUI.Button(new Rect(0, 980 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "All Bones", m_MainMenuSkin.GetStyle("Button4")))
        {
            m_State = State.FlashCards;
            m_FlashCardsSelect = FlashCards.All;
            m_RenderBones = m_AllBones;
            m_Bone = 0;
            m_AudioSources[2].Play();
            GameObject.DestroyObject(GameObject.FindGameObjectWithTag("Girder"));
        }

        if (GUI.Button(new Rect(0, 1080 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Back", m_MainMenuSkin.GetStyle("ButtonBack")))
        {
            m_State = State.MainMenu;
            m_AudioSources[3].Play();
        }

        GUI.DrawTexture(new Rect(206 * m_WidthScale, 1111 * m_HeightScale, 78 * m_WidthScale, 38 * m_HeightScale), m_BackButtonArrow);
    }

    /// <summary>
    /// Shows the current bone texture with its name as the caption. Two half-width buttons step
    /// backward and forward with wrap-around. The chosen array must hold at least one texture,
    /// since index 0 is drawn immediately.
    /// </summary>
    void RenderFlashCards()
    {
        switch (m_FlashCardsSelect)
        {
            case FlashCards.Head:
                GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Head -", m_HeaderGUIStyle);
                break;
            case FlashCards.Upper:
                GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Upper Extremities -", m_HeaderGUIStyle);
                break;
            case FlashCards.Lower:
                GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Lower Extremities -", m_HeaderGUIStyle);
                break;
            case FlashCards.All:
                GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- All Bones -", m_HeaderGUIStyle);
                break;
        }

        GUI.DrawTexture(new Rect(0, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_FlashCardsTextures[5]);

        m_MainMenuSkin.label.alignment = TextAnchor.MiddleCenter;
        m_MainMenuSkin.label.contentOffset = new Vector2(0f * m_WidthScale, 0f);
        // Sets a separate caption size on the shared label. OnGUI resets it to m_FontSize on its
        // next call.
        m_MainMenuSkin.label.fontSize = (int)(m_FlashCardBoneNameFontSize * m_HeightScale);

        // The caption is the texture's asset name, so the file names in the Resources folders are
        // the text the player reads.
        GUI.Label(new Rect(0, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_RenderBones[m_Bone].name, m_MainMenuSkin.label);
        GUI.DrawTexture(new Rect(0, 200 * m_HeightScale, 720 * m_WidthScale, 580 * m_HeightScale), m_RenderBones[m_Bone]);

        if (GUI.Button(new Rect(0, 980 * m_HeightScale, 360 * m_WidthScale, 100 * m_HeightScale), string.Empty, m_MainMenuSkin.GetStyle("Button1")))
        {
            // Previous wraps from the first card to the last; with 12 cards, 0 goes to 11.
            m_Bone--;
            if (m_Bone < 0)
            {
                m_Bone = m_RenderBones.Length - 1;
            }
            m_AudioSources[2].Play();
        }
        GUI.DrawTexture(new Rect(0, 980 * m_HeightScale, 360 * m_WidthScale, 100 * m_HeightScale), m_FlashCardsTextures[4]);

        if (GUI.Button(new Rect(360 * m_WidthScale, 980 * m_HeightScale, 360 * m_WidthScale, 100 * m_HeightScale), string.Empty, m_MainMenuSkin.GetStyle("Button2")))
        {
            // Next wraps from the last card back to the first; with 12 cards, 11 goes to 0.
            m_Bone++;
            if (m_Bone > m_RenderBones.Length - 1)
            {
                m_Bone = 0;
            }
            m_AudioSources[2].Play();
        }
        // A negative width mirrors the arrow texture horizontally. The same image therefore points
        // the other way over the right half, from x 360 to 720.
        GUI.DrawTexture(new Rect(720 * m_WidthScale, 980 * m_HeightScale, -360 * m_WidthScale, 100 * m_HeightScale), m_FlashCardsTextures[4]);

        if (GUI.Button(new Rect(0, 1080 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Back", m_MainMenuSkin.GetStyle("ButtonBack")))
        {
            m_State = State.FlashCardsSelect;
            m_AudioSources[3].Play();
            GameObject girder = (GameObject)GameObject.Instantiate(m_GirderPrefab);
            girder.name = "Girder";
            girder.tag = "Girder";
        }

        GUI.DrawTexture(new Rect(206 * m_WidthScale, 1111 * m_HeightScale, 78 * m_WidthScale, 38 * m_HeightScale), m_BackButtonArrow);
    }

    /// <summary>
    /// Each category button resets the scroll to 180, removes the Girder and sets
    /// m_HighscoresSelect before calling LoadHighscores. That order matters because LoadHighscores
    /// builds its key suffix from this field.
    /// </summary>
    void RenderHighscoresSelect()
    {
        GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Select Category -", m_HeaderGUIStyle);

        if (GUI.Button(new Rect(0, 680 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Head", m_MainMenuSkin.GetStyle("Button1")))
        {
            m_State = State.HighScores;
            m_HighscoresSelect = Highscores.Head;
            m_HighscoresOffset = 180f;
            m_AudioSources[2].Play();
            GameObject.DestroyObject(GameObject.FindGameObjectWithTag("Girder"));
            LoadHighscores();
        }

        if (GUI.Button(new Rect(0, 780 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Upper Extremities", m_MainMenuSkin.GetStyle("Button2")))
        {
            m_State = State.HighScores;
            m_HighscoresSelect = Highscores.Upper;
            m_HighscoresOffset = 180f;
            m_AudioSources[2].Play();
            GameObject.DestroyObject(GameObject.FindGameObjectWithTag("Girder"));
            LoadHighscores();
        }

        if (GUI.Button(new Rect(0, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Lower Extremities", m_MainMenuSkin.GetStyle("Button3")))
        {
            m_State = State.HighScores;
            m_HighscoresSelect = Highscores.Lower;
            m_HighscoresOffset = 180f;
            m_AudioSources[2].Play();
            GameObject.DestroyObject(GameObject.FindGameObjectWithTag("Girder"));
            LoadHighscores();
        }

        if (GUI.Button(new Rect(0, 980 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "All Bones", m_MainMenuSkin.GetStyle("Button4")))
        {
            m_State = State.HighScores;
            m_HighscoresSelect = Highscores.All;
            m_HighscoresOffset = 180f;
            m_AudioSources[2].Play();
            GameObject.DestroyObject(GameObject.FindGameObjectWithTag("Girder"));
            LoadHighscores();
        }

        if (GUI.Button(new Rect(0, 1080 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "Back", m_MainMenuSkin.GetStyle("ButtonBack")))
        {
            m_State = State.MainMenu;
            m_AudioSources[3].Play();
        }

        GUI.DrawTexture(new Rect(206 * m_WidthScale, 1111 * m_HeightScale, 78 * m_WidthScale, 38 * m_HeightScale), m_BackButtonArrow);
    }

    /// <summary>
    /// Draws every row of m_LocalHighscores at its scrolled y, then paints the footer, buttons,
    /// sort bar and header over them. Rows moving past the top or bottom are hidden under those
    /// bars.
    /// </summary>
    void RenderHighscores()
    {
        for (int i = 0; i < m_LocalHighscores.Length; i++)
        {
            // Row backgrounds cycle through textures 6 to 10 by i % 5; for example, row 7 uses
            // texture 8.
            GUI.DrawTexture(new Rect(0f, (m_HighscoresOffset + 100 * i) * m_HeightScale, 780 * m_WidthScale, 100 * m_HeightScale), m_HighscoresTextures[6 + i % 5]);
            GUI.DrawTexture(new Rect(0f, (m_HighscoresOffset + 100 * i + 20f) * m_HeightScale, 60f * m_WidthScale, 53f * m_HeightScale), m_HighscoresTextures[12]);
            GUI.DrawTexture(new Rect(546 * m_WidthScale, (m_HighscoresOffset + 100 * i + 20f) * m_HeightScale, 154 * m_WidthScale, 53 * m_HeightScale), m_HighscoresTextures[12]);

            // The label style is shared with the title and date drawing, so its size, alignment
            // and wrapping are set again before each use inside the loop.
            m_HighscoresSkin.label.fontSize = (int)(26f * m_HeightScale);
            m_HighscoresSkin.label.alignment = TextAnchor.LowerRight;
            m_HighscoresSkin.label.wordWrap = false;

            // The rank column counts 1 up unsorted and Length - i down when sorted, so each score
            // keeps its rank. With 25 rows and no sorting, row 0 (the top score) reads 1.
            if (!m_HighscoresSort)
            {
                GUI.Label(new Rect(0 * m_WidthScale, (m_HighscoresOffset + 100 * i + 20f) * m_HeightScale, 52f * m_WidthScale, 53f * m_HeightScale), (i + 1).ToString(), m_HighscoresSkin.label);
            }
            else
            {
                GUI.Label(new Rect(0 * m_WidthScale, (m_HighscoresOffset + 100 * i + 20f) * m_HeightScale, 52f * m_WidthScale, 53f * m_HeightScale), (m_LocalHighscores.Length - i).ToString(), m_HighscoresSkin.label);
            }
            

            m_HighscoresSkin.label.fontSize = (int)(30f * m_HeightScale);

            // The score is drawn at a larger size, right-aligned inside the box that starts at x
            // 546.
            GUI.Label(new Rect(546 * m_WidthScale, (m_HighscoresOffset + 100 * i + 20f) * m_HeightScale, 146 * m_WidthScale, 53 * m_HeightScale), m_LocalHighscores[i].score.ToString(), m_HighscoresSkin.label);

            // The date is top-left aligned. The next iteration sets LowerRight again for its rank.
            m_HighscoresSkin.label.alignment = TextAnchor.UpperLeft;
            m_HighscoresSkin.label.wordWrap = false;
            GUI.Label(new Rect(74 * m_WidthScale, (m_HighscoresOffset + 100 * i + 20f) * m_HeightScale, 300 * m_WidthScale, 64 * m_HeightScale), m_LocalHighscores[i].date, m_HighscoresSkin.label);
        }

        // The footer is drawn after the rows so that lower rows scroll beneath it.
        GUI.DrawTexture(new Rect(0, 1180 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_HighscoresTextures[0]);

        if (GUI.Button(new Rect(646 * m_WidthScale, 1204 * m_HeightScale, 54 * m_WidthScale, 52 * m_HeightScale), string.Empty, m_MainMenuSkin.GetStyle("Exit")))
        {
            m_State = State.HighScoresSelect;
            m_AudioSources[3].Play();
            GameObject girder = (GameObject)GameObject.Instantiate(m_GirderPrefab);
            girder.name = "Girder";
            girder.tag = "Girder";
        }

        // The up button raises the offset by one scroll step, moving the rows down. Update clamps
        // the offset at 180.
        if (GUI.Button(new Rect(104 * m_WidthScale, 1204 * m_HeightScale, 100 * m_WidthScale, 52 * m_HeightScale), string.Empty, m_MainMenuSkin.GetStyle("Button1")))
        {
            m_HighscoresOffset += m_HighscoresScrollRate;
            m_AudioSources[2].Play();
        }
        GUI.DrawTexture(new Rect(104 * m_WidthScale, 1204 * m_HeightScale, 100 * m_WidthScale, 52 * m_HeightScale), m_HighscoresTextures[13]);

        // The down button lowers the offset. Update's lower clamp stops the last row at the
        // footer.
        if (GUI.Button(new Rect(520 * m_WidthScale, 1204 * m_HeightScale, 100 * m_WidthScale, 52 * m_HeightScale), string.Empty, m_MainMenuSkin.GetStyle("Button3")))
        {
            m_HighscoresOffset -= m_HighscoresScrollRate;
            m_AudioSources[2].Play();
        }
        // Starting at y 1256 with height -52 covers the same 1204..1256 band, with the arrow
        // flipped vertically.
        GUI.DrawTexture(new Rect(520 * m_WidthScale, (1204 + 52) * m_HeightScale, 100 * m_WidthScale, -52 * m_HeightScale), m_HighscoresTextures[13]);

        m_HighscoresSkin.label.fontSize = (int)(26f * m_HeightScale);
        m_HighscoresSkin.label.alignment = TextAnchor.MiddleCenter;
        m_HighscoresSkin.label.wordWrap = false;

        // The sort indicator spans y 100..180. When unsorted it starts at 180 with height -80,
        // drawing the same area flipped vertically.
        int indicatorY = 100;
        int indicatorHeight = 80;

        if (m_HighscoresSort == false)
        {
            indicatorY += indicatorHeight;
            indicatorHeight *= -1;
        }

        if (GUI.Button(new Rect(0 * m_WidthScale, 100 * m_HeightScale, 62 * m_WidthScale, 80 * m_HeightScale), string.Empty, m_MainMenuSkin.GetStyle("Button4")))
        {
            m_HighscoresSort = !m_HighscoresSort;
            // Reverses the array in place by swapping i with Length - 1 - i across the first half.
            // With 25 rows, i runs 0..11 and row 12 stays put; pressing again restores the stored
            // order.
            for (int i = 0; i < (m_LocalHighscores.Length / 2); i++)
            {
                LocalHighscoresContainer temp = m_LocalHighscores[i];
                m_LocalHighscores[i] = m_LocalHighscores[m_LocalHighscores.Length - 1 - i];
                m_LocalHighscores[m_LocalHighscores.Length - 1 - i] = temp;
            }
            m_AudioSources[2].Play();
        }

        GUI.DrawTexture(new Rect(0 * m_WidthScale, indicatorY * m_HeightScale, 62 * m_WidthScale, indicatorHeight * m_HeightScale), m_HighscoresTextures[11]);

        // The bar beside the sort button covers any row that scrolls into the 100..180 band.
        GUI.DrawTexture(new Rect(62 * m_WidthScale, 100 * m_HeightScale, 660 * m_WidthScale, 80 * m_HeightScale), m_HighscoresTextures[5]);

        // The header is drawn last so that rows scrolled above y 100 are hidden under it.
        switch (m_HighscoresSelect)
        {
            case Highscores.Head:
                GUI.DrawTexture(new Rect(0, 0 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_Header);
                GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Head -", m_HeaderGUIStyle);
                break;
            case Highscores.Upper:
                GUI.DrawTexture(new Rect(0, 0 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_Header);
                GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Upper Extremities -", m_HeaderGUIStyle);
                break;
            case Highscores.Lower:
                GUI.DrawTexture(new Rect(0, 0 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_Header);
                GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- Lower Extremities -", m_HeaderGUIStyle);
                break;
            case Highscores.All:
                GUI.DrawTexture(new Rect(0, 0 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), m_Header);
                GUI.Label(new Rect(84 * m_WidthScale, -3 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale), "- All Bones -", m_HeaderGUIStyle);
                break;
        }
    }

    /// <summary>
    /// Opens a fixed store web address through Application.OpenURL.
    /// </summary>
    void ShowMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=ValvaLix+Games,+Inc.");
    }

    /// <summary>
    /// Reads the 25 score and date pairs for the selected category from PlayerPrefs into
    /// m_LocalHighscores.
    /// </summary>
    void LoadHighscores()
    {
        string suffix = "_Highscores_";
        // Scores come back in stored order, so the sort flag starts unflipped with them.
        m_HighscoresSort = false;

        // The suffix becomes, for example, _Highscores_Upper, matching the keys Start writes.
        switch (m_HighscoresSelect)
        {
            case Highscores.Head:
                suffix += "Head";
                break;
            case Highscores.Upper:
                suffix += "Upper";
                break;
            case Highscores.Lower:
                suffix += "Lower";
                break;
            case Highscores.All:
                suffix += "All";
                break;
        }

        // Keys that were never written come back as an empty date and a score of 0, the
        // PlayerPrefs defaults.
        for (int i = 0; i < m_LocalHighscores.Length; i++)
        {
            m_LocalHighscores[i].date = PlayerPrefs.GetString(string.Empty + i + suffix + "_Date");
            m_LocalHighscores[i].score = PlayerPrefs.GetInt(string.Empty + i + suffix + "_Score");
        }
    }

    /// <summary>
    /// Fills m_LocalHighscores from the first line of a tab-separated file. On any exception it
    /// rebuilds default rows and writes them to a file named after the current category.
    /// </summary>
    private void LoadTextFile(string _Filename)
    {
        try
        {
            using (StreamReader reader = new StreamReader(_Filename, System.Text.Encoding.Default))
            {
                int index = 0;
                string line = reader.ReadLine();
                if (line != null)
                {
                    // The line holds a score, a tab, a date, a tab, repeated. The trailing tab
                    // adds one empty final token.
                    string[] tokens = line.Split("\t"[0]);
                    if (tokens.Length > 0)
                    {
                        LocalHighscoresContainer temp;
                        // Steps over pairs and stops before a lone last token. For 2500, tab, A,
                        // tab, 2400, tab, B, tab, the five tokens give i = 0 and 2, so two
                        // entries, and the empty fifth token is skipped.
                        for (int i = 0; i < tokens.Length - 1; i += 2)
                        {
                            temp.score = int.Parse(tokens[i]);
                            temp.date = tokens[i + 1];

                            // More pairs than the 25 slots throws here. Like a parse failure or a
                            // missing file, it lands in the catch below, which overwrites every
                            // row.
                            m_LocalHighscores[index] = temp;
                            index++;
                        }
                    }
                }

                reader.Close();
            }
        }
        catch (System.Exception)
        {
            Debug.Log("Some shit broke");
            // The fallback rebuilds the same defaults as Start: scores from 2500 down to 100, with
            // the current date in Month Day, Year form.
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
                string dateString = months[date.Month - 1] + " " + date.Day + ", " + date.Year;
                m_LocalHighscores[i].score = (m_LocalHighscores.Length - i) * 100;
                m_LocalHighscores[i].date = dateString;
            }

            string defaultHighscores = string.Empty;
            for (int i = 0; i < m_LocalHighscores.Length; i++)
            {
                // Serialises the rows into the format the reader above parses, with each score and
                // date followed by a tab.
                defaultHighscores += m_LocalHighscores[i].score.ToString() + '\t' + m_LocalHighscores[i].date + '\t';
            }

            // WriteAllText does not create folders, so the Highscores folder under
            // persistentDataPath is created first.
            if (!System.IO.Directory.Exists(Application.persistentDataPath + "/Highscores"))
            {
                System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Highscores");
            }

            // The file name follows the current category, so m_HighscoresSelect decides which file
            // receives the defaults.
            switch (m_HighscoresSelect)
            {
                case Highscores.Head:
                    System.IO.File.WriteAllText(Application.persistentDataPath + "/Highscores/Head.txt", defaultHighscores);
                    break;
                case Highscores.Upper:
                    System.IO.File.WriteAllText(Application.persistentDataPath + "/Highscores/UpperExtremities.txt", defaultHighscores);
                    break;
                case Highscores.Lower:
                    System.IO.File.WriteAllText(Application.persistentDataPath + "/Highscores/LowerExtremities.txt", defaultHighscores);
                    break;
                case Highscores.All:
                    System.IO.File.WriteAllText(Application.persistentDataPath + "/Highscores/AllBones.txt", defaultHighscores);
                    break;
            }
        }
    }
}
