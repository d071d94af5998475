/*
 * Runs one session of a bone-identification quiz as a Unity immediate-mode GUI component. Start
 * loads bone textures from Resources, picks the set named by the BoneType preference, builds audio
 * sources, starts the music for the GameMode preference and prepares the first question. Update
 * drives a three-state machine: it counts down the question timer, moves to Answer on timeout, and
 * after the reveal timer either advances or spends a life, loading the end scene when none remain.
 * OnGUI redraws the current state on every GUI event and delegates to OnGUIAnswers or
 * OnGUIConfirmation, whose buttons change the same fields Update reads. NextQuestion fills four
 * answer slots and a 1-based correct slot, which selection, scoring, the 50/50 lifeline and the
 * reveal all compare against.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Game class to handle the running of the game loop and all other HUD details.
/// </summary>
public class Game : MonoBehaviour
{
    #region public
    /// <summary>
    /// A list of different states the game loop can be in.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Waiting for a pick; the question timer and m_GameTime only advance in this state.
        /// </summary>
        Question,
        /// <summary>
        /// Reveals the correct slot for m_RenderAnswerTimer seconds, after which Update either
        /// moves to the next question or takes a life.
        /// </summary>
        Answer,
        /// <summary>
        /// Shows the pause menu; leaving it returns to Question or Answer according to
        /// m_WasQuestionState.
        /// </summary>
        Pause,
    };

    // The font to use for the answers
    public GUISkin  m_HUDSkin;

    // The size of the window
    public Vector2  m_PreferredScreenSize;

    // A scaler that the GUI can use to determine how much to scale the interface by according to Window/Screen size
    float    m_WidthScale, m_HeightScale;

    // Font settings of the texts on the screen
    public float    m_AnswerFontSize;
    public float    m_TimerFontSize;
    public float    m_PauseMenuHeaderFontSize;
    public float    m_ConfirmFontSize;

    // Whether the lives are still available to use
    public bool[]   m_Lives;

    // The textures to use for the game loop
    public Texture  background;
    public Texture  divider;
    public Texture  banner;
    public Texture  clock;
    public Texture  timerBox;
    public Texture  questionBox;
    public Texture  m_CorrectAnswerTexture;
    public Texture  m_WrongAnswerTexture;
    public Texture  m_Box;
    public Texture  m_Spacer;
    public Texture  m_PauseMenuResumeIcon;
    public Texture  m_PauseMenuRestartIcon;
    public Texture  m_PauseMenuMainMenuIcon;
    public Texture  m_ScoreArea;

    /// The list of either red or black life textures
    public Texture2D[]  m_LifeTextures;

    /// The Pause Menu icons
    public Texture2D[]  m_PauseMenuTextures;

    // The head bones
    Texture2D[]     m_HeadBones;

    // The upper bones
    Texture2D[]     m_UpperBones;

    // The lower bones
    Texture2D[]     m_LowerBones;

    // The set of bones to use in this session
    Texture2D[]		m_RenderBones;

    // The answers that are being shown and one of which is the correct answer
    public string[] m_Answers;

    // A copy of the bone names to help with checking for the uniqueness of the bones asked during a game session
    public string[] m_PossibleAnswersLeft;

    // An index representing what question has been asked in the set of questions asked so far
    public int      m_QuestionNumber;

    // The maximum time for which the question will stay up
    public float    m_TimePerQuestion;

    // A running timer that counts down for the current question being asked
    public float    m_QuestionTimer;

    // The index of the bone being asked about
    public int      m_Answer;

    /// <summary>
    /// 1-based slot (1 to 4) that holds the correct name, set by NextQuestion, so it compares
    /// directly with m_ChosenAnswer and maps to labels A to D.
    /// </summary>
    public int      m_CorrectAnswer;

    public int      m_QuestionsAnsweredCorrectly;

    public string   m_BoneType;

    /// <summary>
    /// True while the confirmation panel replaces the answer buttons; an answer button sets it, and
    /// Yes, No, a timeout or resuming with Escape clears it.
    /// </summary>
    public bool     m_ConfirmAnswer;
    /// <summary>
    /// 1-based slot the player picked; a timeout stores 25, which can never equal a correct slot of
    /// 1 to 4, so it always counts as wrong.
    /// </summary>
    public int      m_ChosenAnswer;

    public int      m_Score;
    /// <summary>
    /// Accumulates only in the Question state, so pauses and answer reveals are not counted; it is
    /// saved as the Time preference when the last life goes.
    /// </summary>
    public float    m_GameTime;

    /// <summary>
    /// Remembers whether pausing happened during Question or Answer so both resume paths can
    /// restore that state.
    /// </summary>
    public bool     m_WasQuestionState;

    public State    m_State;

    /// <summary>
    /// Running countdown of the current reveal, reloaded from m_RenderAnswerTimer each time the
    /// Answer state begins.
    /// </summary>
    public float    m_RenderAnswerShowTime;
    public float    m_RenderAnswerTimer;

    // AudioClips to play while this screen is active
    public AudioClip[]  m_MusicAudioClips;
    /// <summary>
    /// Indexed directly by the code: 0 and 1 on menu clicks, 2 and 3 on right and wrong
    /// confirmations, 4 to 6 on the lifelines, 8 for the countdown, so at least nine clips are
    /// needed.
    /// </summary>
    public AudioClip[]  m_SfxAudioClips;

    // The audio sources that will play the music and SFX
    AudioSource[]   m_MusicAudioSources;
    AudioSource[]   m_SfxAudioSources;

    /// <summary>
    /// Slot 0 removes two wrong answers, slot 1 adds 15 seconds, slot 2 skips the question; each
    /// one is set false after a single use.
    /// </summary>
    public bool[]   m_LifelinesAvailable;
    public Texture  m_LinelineInactive;
    public Texture[]    m_Lifelines;

    public GUIStyle m_PauseMenuHeaderGUIStyle;

    /// <summary>
    /// Latch that lets the countdown sound start once per question; NextQuestion and the extra-time
    /// lifeline re-arm it.
    /// </summary>
    public bool     m_PlayCountdown;
    public float    m_TimeToPlayCountdownAt;

    #endregion

    void Start()
    {
        // Reset at the start of every session; Update writes the real values only when the last
        // life is lost.
        PlayerPrefs.SetInt( "Score", 0 );
        PlayerPrefs.SetFloat( "Time", 0 );

        // One slot for each answer button A to D; NextQuestion overwrites all four.
        m_Answers = new string[4];

        m_ConfirmAnswer             = false;
        m_QuestionTimer             = m_TimePerQuestion;

        // Load the bone textures
        Object[] loadedHeadBones    = Resources.LoadAll( "Bone Images/Head", typeof( Texture2D ) );
        Object[] loadedLowerBones   = Resources.LoadAll( "Bone Images/Lower", typeof( Texture2D ) );
        Object[] loadedUpperBones   = Resources.LoadAll( "Bone Images/Upper", typeof( Texture2D ) );
        // The Object arrays are copied into typed arrays; the casts hold because LoadAll was asked
        // only for Texture2D assets.
        m_HeadBones     = new Texture2D[loadedHeadBones.Length];
        m_LowerBones    = new Texture2D[loadedLowerBones.Length];
        m_UpperBones    = new Texture2D[loadedUpperBones.Length];

        for( int i = 0; i < m_HeadBones.Length; i++ )
        {
            m_HeadBones[i] = (Texture2D)loadedHeadBones[i];
        }

        for( int i = 0; i < m_LowerBones.Length; i++ )
        {
            m_LowerBones[i] = (Texture2D)loadedLowerBones[i];
        }

        for( int i = 0; i < m_UpperBones.Length; i++ )
        {
            m_UpperBones[i] = (Texture2D)loadedUpperBones[i];
        }

        // Chooses the question pool from the BoneType preference; for example, "All" with 10 head,
        // 8 upper and 12 lower textures gives 30 entries, with upper bones starting at index 10
        // and lower at 18.
        string boneType = PlayerPrefs.GetString( "BoneType" );
		switch( boneType )
        {
            case "Head" :
            {
                m_RenderBones = m_HeadBones;
                break;
            }

            case "Upper" :
            {
                m_RenderBones = m_UpperBones;
                break;
            }

            case "Lower" :
            {
                m_RenderBones = m_LowerBones;
                break;
            }

            case "All" :
            {
                m_RenderBones = new Texture2D[m_HeadBones.Length+m_UpperBones.Length+m_LowerBones.Length];

                int count = 0;
                for( int i = 0; i < m_HeadBones.Length; i++ )
                {
                    m_RenderBones[count++] = m_HeadBones[i];
                }

                for( int i = 0; i < m_UpperBones.Length; i++ )
                {
                    m_RenderBones[count++] = m_UpperBones[i];
                }

                for( int i = 0; i < m_LowerBones.Length; i++ )
                {
                    m_RenderBones[count++] = m_LowerBones[i];
                }
                break;
            }
        }

        // Names are stored in the same order as m_RenderBones, so a single index m_Answer selects
        // both the image drawn and the name that counts as correct.
        m_PossibleAnswersLeft   = new string[m_RenderBones.Length];
        for( int i = 0; i < m_RenderBones.Length; i++ )
        {
            m_PossibleAnswersLeft[i] = m_RenderBones[i].name;
        }

        // Create the audio sources
        m_MusicAudioSources = new AudioSource[m_MusicAudioClips.Length];
        // Each clip gets its own child GameObject and AudioSource so sounds can play and stop
        // independently; music sources loop, effect sources do not.
        for( int i = 0; i < m_MusicAudioSources.Length; i++ )
        {
            GameObject player               = new GameObject( "Player" );
            player.transform.parent         = gameObject.transform;

            m_MusicAudioSources[i]          = player.AddComponent<AudioSource>();
            m_MusicAudioSources[i].clip     = m_MusicAudioClips[i];
            m_MusicAudioSources[i].loop     = true;
        }

        m_SfxAudioSources = new AudioSource[m_SfxAudioClips.Length];
        for( int i = 0; i < m_SfxAudioSources.Length; i++ )
        {
            GameObject player               = new GameObject( "Player" );
            player.transform.parent         = gameObject.transform;

            m_SfxAudioSources[i]            = player.AddComponent<AudioSource>();
            m_SfxAudioSources[i].clip       = m_SfxAudioClips[i];
            m_SfxAudioSources[i].loop       = false;
        }

        // Volumes are stored as 0 to 100 and converted to the 0 to 1 range an AudioSource uses, so
        // a stored 80 becomes 0.8.
        float musicVolume = PlayerPrefs.GetFloat( "MusicVolume" );
        float sfxVolume = PlayerPrefs.GetFloat( "SFXVolume" );
        for( int i = 0; i < m_MusicAudioSources.Length; i++ )
        {
            m_MusicAudioSources[i].volume = musicVolume/100.0f;
        }

        for( int i = 0; i < m_SfxAudioSources.Length; i++ )
        {
            m_SfxAudioSources[i].volume = sfxVolume/100.0f;
        }

        string gameMode = PlayerPrefs.GetString( "GameMode" );
        // Music index follows the mode in the order Endless, Score Attack, Time Attack, Time
        // Trial, which needs at least four music clips; a mode that matches no case starts no
        // music.
        switch( gameMode )
        {
            case "Endless" :
            {
                m_MusicAudioSources[0].Play();
                break;
            }

            case "Score Attack" :
            {
                m_MusicAudioSources[1].Play();
                break;
            }

            case "Time Attack" :
            {
                m_MusicAudioSources[2].Play();
                break;
            }
            
            case "Time Trial" :
            {
                m_MusicAudioSources[3].Play();
                break;
            }
        }

        // The first question must exist before the first OnGUI, which indexes m_RenderBones with
        // m_Answer and prints m_Answers.
        NextQuestion();
    }

    void Update()
    {
        // Recomputed every frame so layout follows window changes; for a 1440 by 2560 screen with
        // a preferred size of 720 by 1280, both scales are 2, so a 100-unit row draws 200 pixels
        // tall.
        m_WidthScale = Screen.width/m_PreferredScreenSize.x;
        m_HeightScale = Screen.height/m_PreferredScreenSize.y;

        switch( m_State )
        {
            case State.Question :
            case State.Answer :
            {
                // Once the state becomes Pause, both state checks below are skipped for the rest
                // of this frame, so timers freeze at once.
                if( Input.GetKeyUp( KeyCode.Escape ) )
                {
                    m_WasQuestionState = m_State == State.Question;
                    m_State = State.Pause;
                }

                // Are we still waiting for the player to answer?
                if( m_State == State.Question )
                {
                    // Remove the time from the timer
                    m_QuestionTimer -= Time.deltaTime;
                    m_GameTime += Time.deltaTime;

                    // The latch stops the countdown sound from restarting on every frame after the
                    // timer crosses the threshold.
                    if( m_PlayCountdown && m_QuestionTimer <= m_TimeToPlayCountdownAt )
                    {
                        m_SfxAudioSources[8].Play();
                        m_PlayCountdown = false;
                    }

                    // Running out of time enters the reveal directly and drops any open
                    // confirmation, so the player's unconfirmed pick is discarded.
                    if( m_QuestionTimer <= 0 )
                    {
                        // Switch to the answer state
                        m_State                     = State.Answer;
                        m_ConfirmAnswer             = false;

                        m_RenderAnswerShowTime      = m_RenderAnswerTimer;
                        m_ChosenAnswer              = 25;
                    }
                }

                // Is it time to show the answer?
                if( m_State == State.Answer )
                {
                    // The reveal countdown runs only in Answer; a correct Yes, a wrong Yes and a
                    // timeout all end up here.
                    m_RenderAnswerShowTime -= Time.deltaTime;
                    if( m_RenderAnswerShowTime <= 0 )
                    {
                        if( m_ChosenAnswer == m_CorrectAnswer )
                        {
                            NextQuestion();
                            m_RenderAnswerShowTime = m_RenderAnswerTimer;
                        }
                        else
                        {
                            // Clears the first life still marked true and then forces the loop to
                            // end, so exactly one life is spent per wrong answer.
                            for( int i = 0; i < m_Lives.Length; i++ )
                            {
                                if( m_Lives[i] )
                                {
                                    m_Lives[i] = false;
                                    i = m_Lives.Length;
                                }
                            }

                            // Lives are spent from the front, so the last entry being false means
                            // all are gone; with three lives, [T,T,T] becomes [F,T,T], then
                            // [F,F,T], then [F,F,F], which ends the game.
                            if( m_Lives[m_Lives.Length-1] == false )
                            {
                                PlayerPrefs.SetInt( "Score", m_Score );
                                PlayerPrefs.SetFloat( "Time", m_GameTime );
                                Application.LoadLevel( "End Screen" );
                            }
                            else
                            {
                                // A wrong answer with lives remaining still moves on to a fresh
                                // question.
                                NextQuestion();
                            }
                        }
                    }
                }

                break;
            }

            case State.Pause :
            {
                if( Input.GetKeyUp( KeyCode.Escape ) )
                {
                    // Escape resume also closes a pending confirmation, whereas the Resume button
                    // leaves it open.
                    m_State = ( m_WasQuestionState ) ? State.Question : State.Answer;
                    m_ConfirmAnswer = false;
                }
                break;
            }
        }
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt( "RenderSplashScreen", 1 );
    }

    /// <summary>
    /// Handles the running of the game loop
    /// </summary>
    void OnGUI()
    {
        // Runs on every GUI event; later draw calls paint over earlier ones, so the order of the
        // calls below sets the layering.
        switch( m_State )
        {
            case State.Question :
            case State.Answer :
            {
                // Render the background
                GUI.DrawTexture( new Rect( 0 * m_WidthScale, 0 * m_HeightScale, 720 * m_WidthScale, 1280 * m_HeightScale ), background );

                // Render the bone
                GUI.DrawTexture( new Rect( 0 * m_WidthScale, 200 * m_HeightScale, 720 * m_WidthScale, 580 * m_HeightScale ), m_RenderBones[m_Answer] );

                // Render the banner at the top
                GUI.DrawTexture( new Rect( 0 * m_WidthScale, 0 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), banner );

                // Render the clock and timer box
                GUI.DrawTexture( new Rect( 513 * m_WidthScale, 24 * m_HeightScale, 51 * m_WidthScale, 51 * m_HeightScale ), clock );
                GUI.DrawTexture( new Rect( 591 * m_WidthScale, 27 * m_HeightScale, 111 * m_WidthScale, 44 * m_HeightScale ), timerBox );

                // Render the timer itself
                m_HUDSkin.label.alignment               = TextAnchor.MiddleCenter;
                m_HUDSkin.label.fontSize                = (int)( m_TimerFontSize*m_HeightScale );
                m_HUDSkin.label.normal.textColor        = Color.white;
                string timerText                        = string.Empty;
                if( m_State == State.Question)
                {
                    // Whole seconds are appended to a fixed "00:" prefix, so 23.7 shows "00:23"
                    // and 7.4 shows "00:07" in red.
                    if( m_QuestionTimer >= 10 )
                    {
                        timerText = "00:"+(int)m_QuestionTimer;
                    }
                    else
                    {
                        timerText = "00:0"+(int)m_QuestionTimer;
                    }

                    if( m_QuestionTimer < 10 )
                    {
                        m_HUDSkin.label.normal.textColor    = Color.red;
                    }
                }

                if( m_State == State.Answer )
                {
                    // Shows the reveal countdown instead, so 2.6 seconds left displays "00:02".
                    timerText                           = "00:0"+(int)m_RenderAnswerShowTime;
                    m_HUDSkin.label.normal.textColor    = Color.red;
                }

                GUI.Label( new Rect( 591 * m_WidthScale, 27 * m_HeightScale, 111 * m_WidthScale, 44 * m_HeightScale ), timerText,
                    m_HUDSkin.label );

                // The pause button works in both Question and Answer and records which of the two
                // to return to.
                if( GUI.Button( new Rect( 40 * m_WidthScale, 22 * m_HeightScale, 54 * m_WidthScale, 52 * m_HeightScale ), string.Empty, m_HUDSkin.GetStyle( "Pause" ) ) )
                {
                    m_WasQuestionState  = m_State == State.Question;
                    m_State             = State.Pause;
                    m_SfxAudioSources[0].Play();
                }

                m_HUDSkin.label.alignment           = TextAnchor.MiddleLeft;
                m_HUDSkin.label.fontSize            = (int)( m_AnswerFontSize*m_HeightScale );
                m_HUDSkin.label.normal.textColor    = Color.white;

                // Render the texture behind the question
                GUI.DrawTexture( new Rect( 0 * m_WidthScale, 100 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), questionBox );

                // Render the question at the top
                GUI.Label( new Rect( 40 * m_WidthScale, 100 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), m_QuestionNumber+". Which bone is this?",
                        m_HUDSkin.label );

                // Show either the answers or the confirmation
                if( m_ConfirmAnswer == true )
                {
                    // The confirmation panel takes the place of the answer buttons and lifelines
                    // while a pick awaits Yes or No.
                    OnGUIConfirmation();
                }
                else
                {
                    OnGUIAnswers();
                }

                // The score box is drawn last, after the answer area has reset the label style to
                // its own settings.
                m_HUDSkin.label.alignment           = TextAnchor.UpperLeft;
                m_HUDSkin.label.fontSize            = (int)( m_TimerFontSize*m_HeightScale );
                GUI.DrawTexture( new Rect( 173 * m_WidthScale, 30 * m_HeightScale, 254 * m_WidthScale, 38 * m_HeightScale ), m_ScoreArea );
                GUI.Label( new Rect( 183 * m_WidthScale, 30 * m_HeightScale, 254 * m_WidthScale, 38 * m_HeightScale ), "Score: "+m_Score,
                    m_HUDSkin.label );

                // Render the lives
                for( int i = 0; i < 3; i++ )
                {
                    // Always draws three icons from m_Lives[0..2]: texture 1 while a life is still
                    // available, texture 0 once it has been lost.
                    GUI.DrawTexture( new Rect( (513+i*67) * m_WidthScale, 131 * m_HeightScale, 40 * m_WidthScale, 40 * m_HeightScale ), m_LifeTextures[( !m_Lives[i] ) ? 0 : 1] );
                }

                break;
            }

            case State.Pause :
            {
                // Size the fonts according to the window size
                m_HUDSkin.GetStyle( "Button1" ).fontSize    = (int)( m_AnswerFontSize*m_HeightScale );
                m_HUDSkin.GetStyle( "Button2" ).fontSize    = (int)( m_AnswerFontSize*m_HeightScale );
                m_HUDSkin.GetStyle( "Button3" ).fontSize    = (int)( m_AnswerFontSize*m_HeightScale );
                m_PauseMenuHeaderGUIStyle.fontSize          = (int)( m_PauseMenuHeaderFontSize*m_HeightScale );

                m_HUDSkin.GetStyle( "Button1" ).alignment   = TextAnchor.MiddleCenter;
                m_HUDSkin.GetStyle( "Button2" ).alignment   = TextAnchor.MiddleCenter;
                m_HUDSkin.GetStyle( "Button3" ).alignment   = TextAnchor.MiddleCenter;

                // Render the spacers
                GUI.DrawTexture( new Rect( 0, 0 * m_HeightScale, 720 * m_WidthScale, 80 * m_HeightScale ), m_Spacer );
                // One 80-unit strip plus twelve 100-unit rows, which covers 80 + 1200 = 1280
                // units.
                for( int i = 0; i < 12; i++ )
                {
                    GUI.DrawTexture( new Rect( 0, (80+100*i) * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), m_Spacer );
                }

                GUI.Label( new Rect( 0 * m_WidthScale, 180 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), "- Pause Menu -",
                    m_PauseMenuHeaderGUIStyle );
                if( GUI.Button( new Rect( 0 * m_WidthScale, 380 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), "Resume",
                    m_HUDSkin.GetStyle( "Button1" ) ) )
                {
                    // Restores the remembered state without touching m_ConfirmAnswer, so an open
                    // confirmation reappears.
                    m_State = ( m_WasQuestionState ) ? State.Question : State.Answer;
                    m_SfxAudioSources[0].Play();
                }
                GUI.DrawTexture( new Rect( 450 * m_WidthScale, 404 * m_HeightScale, 40 * m_WidthScale, 40 * m_HeightScale ), m_PauseMenuResumeIcon );

                if( GUI.Button( new Rect( 0 * m_WidthScale, 480 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), "Restart",
                    m_HUDSkin.GetStyle( "Button2" ) ) )
                {
                    m_SfxAudioSources[0].Play();
                    // Reloading the scene creates a new component, so Start runs again and resets
                    // the score, time and question count.
                    Application.LoadLevel( "Gameplay" );
                }
                GUI.DrawTexture( new Rect( 450 * m_WidthScale, 504 * m_HeightScale, 40 * m_WidthScale, 40 * m_HeightScale ), m_PauseMenuRestartIcon );

                if( GUI.Button( new Rect( 0 * m_WidthScale, 580 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), "Main Menu",
                    m_HUDSkin.GetStyle( "Button3" ) ) )
                {
                    m_SfxAudioSources[1].Play();
                    // This scene change stores 0 here, while quitting the application stores 1.
                    PlayerPrefs.SetInt( "RenderSplashScreen", 0 );
                    Application.LoadLevel( "Main Menu" );
                }
                GUI.DrawTexture( new Rect( 450 * m_WidthScale, 604 * m_HeightScale, 40 * m_WidthScale, 40 * m_HeightScale ), m_PauseMenuMainMenuIcon );

                m_HUDSkin.label.alignment = TextAnchor.MiddleLeft;
                m_HUDSkin.label.fontSize = m_HUDSkin.GetStyle( "Button3" ).fontSize;
                GUI.DrawTexture( new Rect( 0 * m_WidthScale, 780 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), m_PauseMenuTextures[0] );
                GUI.Label( new Rect( 49 * m_WidthScale, 811 * m_HeightScale, 125 * m_WidthScale, 44 * m_HeightScale ), "Time", m_HUDSkin.label );
                GUI.DrawTexture( new Rect( 327 * m_WidthScale, 806 * m_HeightScale, 323 * m_WidthScale, 50 * m_HeightScale ), m_Box );

                GUI.DrawTexture( new Rect( 0 * m_WidthScale, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), m_PauseMenuTextures[1] );
                GUI.Label( new Rect( 49 * m_WidthScale, 911 * m_HeightScale, 125 * m_WidthScale, 44 * m_HeightScale ), "Score", m_HUDSkin.label );
                GUI.DrawTexture( new Rect( 327 * m_WidthScale, 906 * m_HeightScale, 323 * m_WidthScale, 50 * m_HeightScale ), m_Box );

                m_HUDSkin.label.alignment = TextAnchor.MiddleRight;
                string gameTimeString = string.Empty;
                // The cast applies before the division, so 125.6 seconds gives 125 / 60 = 2
                // minutes and 125 % 60 = 5 seconds, shown as "02:05".
                int minutes = (int)m_GameTime/60;
                int seconds = (int)m_GameTime%60;
                gameTimeString += ( minutes < 10 ) ? "0"+minutes : ""+minutes;
                gameTimeString += ":";
                gameTimeString += ( seconds < 10 ) ? "0"+seconds : ""+seconds;
                GUI.Label( new Rect( 327 * m_WidthScale, 806 * m_HeightScale, 300 * m_WidthScale, 50 * m_HeightScale ), gameTimeString,
                    m_HUDSkin.label );

                // Reuses the right-aligned label style set just above, so the score sits at the
                // right edge of its box.
                GUI.Label( new Rect( 327 * m_WidthScale, 906 * m_HeightScale, 300 * m_WidthScale, 50 * m_HeightScale ), ""+m_Score,
                    m_HUDSkin.label );

                break;
            }
        }
    }

    /// <summary>
    /// Renders the container with answers in.
    /// </summary>
    void OnGUIAnswers()
    {
        
        // The four answer rows are 100 units apart, starting at 880; each click stores a 1-based
        // slot to match m_CorrectAnswer.
        if( GUI.Button( new Rect( 0 * m_WidthScale, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), string.Empty, m_HUDSkin.GetStyle( "Button1" ) ) )
        {
            // Picks only count in the Question state, and a slot blanked by the 50/50 lifeline
            // cannot be chosen.
            if( m_State == State.Question && m_Answers[0] != string.Empty )
            {
                m_ConfirmAnswer = true;
                m_ChosenAnswer  = 1;
                m_SfxAudioSources[0].Play();
            }
        }

        if( GUI.Button( new Rect( 0 * m_WidthScale, 980 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), string.Empty, m_HUDSkin.GetStyle( "Button2" ) ) )
        {
            if( m_State == State.Question && m_Answers[1] != string.Empty )
            {
                m_ConfirmAnswer = true;
                m_ChosenAnswer  = 2;
                m_SfxAudioSources[0].Play();
            }
        }

        if( GUI.Button( new Rect( 0 * m_WidthScale, 1080 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), string.Empty, m_HUDSkin.GetStyle( "Button3" ) ) )
        {
            if( m_State == State.Question && m_Answers[2] != string.Empty )
            {
                m_ConfirmAnswer = true;
                m_ChosenAnswer  = 3;
                m_SfxAudioSources[0].Play();
            }
        }

        if( GUI.Button( new Rect( 0 * m_WidthScale, 1180 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), string.Empty, m_HUDSkin.GetStyle( "Button4" ) ) )
        {
            if( m_State == State.Question && m_Answers[3] != string.Empty )
            {
                m_ConfirmAnswer = true;
                m_ChosenAnswer  = 4;
                m_SfxAudioSources[0].Play();
            }
        }

        // Highlight the correct answer if needed
        if( m_State == State.Answer )
        {
            // The chosen slot is painted first and the correct slot over it, so a right pick shows
            // only the correct texture; the timeout value 25 places the wrong highlight at y 880 +
            // 24 × 100 = 3280.
            GUI.DrawTexture( new Rect( 0 * m_WidthScale, ( 880+(m_ChosenAnswer-1)*100 ) *m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), m_WrongAnswerTexture );
            GUI.DrawTexture( new Rect( 0 * m_WidthScale, ( 880+(m_CorrectAnswer-1)*100 ) *m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), m_CorrectAnswerTexture );
        }

        // Labels come after the buttons and highlights so the answer text stays on top of them.
        m_HUDSkin.label.alignment           = TextAnchor.MiddleLeft;
        m_HUDSkin.label.fontSize            = (int)( m_AnswerFontSize*m_HeightScale );
        GUI.Label( new Rect( 40 * m_WidthScale, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ),
            "A. "+m_Answers[0], m_HUDSkin.label );
        GUI.Label( new Rect( 40 * m_WidthScale, 980 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ),
            "B. "+m_Answers[1], m_HUDSkin.label );
        GUI.Label( new Rect( 40 * m_WidthScale, 1080 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ),
            "C. "+m_Answers[2], m_HUDSkin.label );
        GUI.Label( new Rect( 40 * m_WidthScale, 1180 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ),
            "D. "+m_Answers[3], m_HUDSkin.label );

        // A used lifeline keeps its icon but gets the inactive backdrop instead of a button.
        if( m_LifelinesAvailable[0] )
        {
            if( GUI.Button( new Rect( 0 * m_WidthScale, 780 * m_HeightScale, 240 * m_WidthScale, 100 * m_HeightScale ), string.Empty, m_HUDSkin.GetStyle( "Lifeline" ) ) )
            {
                if( m_State == State.Question )
                {
                    Use5050();
                    m_LifelinesAvailable[0] = false;
                    m_SfxAudioSources[4].Play();
                }
            }   
        }
        else
        {
            GUI.DrawTexture( new Rect( 0 * m_WidthScale, 780 * m_HeightScale, 240 * m_WidthScale, 100 * m_HeightScale ), m_LinelineInactive );
        }
        GUI.DrawTexture( new Rect( 70 * m_WidthScale, 795 * m_HeightScale, 100 * m_WidthScale, 70 * m_HeightScale ), m_Lifelines[0] );

        if( m_LifelinesAvailable[1] )
        {
            if( GUI.Button( new Rect( 240 * m_WidthScale, 780 * m_HeightScale, 240 * m_WidthScale, 100 * m_HeightScale ), string.Empty, m_HUDSkin.GetStyle( "Lifeline" ) ) )
            {
                if( m_State == State.Question )
                {
                    // Stops any countdown already playing and re-arms the latch, so the sound can
                    // play again when the extended timer falls back to the threshold.
                    m_SfxAudioSources[8].Stop();
                	m_QuestionTimer += 15;
                    m_LifelinesAvailable[1] = false;
                    m_PlayCountdown = true;
                    m_SfxAudioSources[5].Play();
                }
            }   
        }
        else
        {
            GUI.DrawTexture( new Rect( 240 * m_WidthScale, 780 * m_HeightScale, 240 * m_WidthScale, 100 * m_HeightScale ), m_LinelineInactive );
        }
        GUI.DrawTexture( new Rect( 300 * m_WidthScale, 795 * m_HeightScale, 120 * m_WidthScale, 70 * m_HeightScale ), m_Lifelines[1] );

        if( m_LifelinesAvailable[2] )
        {
            if( GUI.Button( new Rect( 480 * m_WidthScale, 780 * m_HeightScale, 240 * m_WidthScale, 100 * m_HeightScale ), string.Empty, m_HUDSkin.GetStyle( "Lifeline" ) ) )
            {
                if( m_State == State.Question )
                {
                    // Skipping calls NextQuestion directly, so no score is gained and no life is
                    // lost, but the question number still advances.
                    NextQuestion();
                    m_LifelinesAvailable[2] = false;
                    m_SfxAudioSources[6].Play();
                }
            }   
        }
        else
        {
            GUI.DrawTexture( new Rect( 480 * m_WidthScale, 780 * m_HeightScale, 240 * m_WidthScale, 100 * m_HeightScale ), m_LinelineInactive );
        }
        GUI.DrawTexture( new Rect( 545 * m_WidthScale, 815 * m_HeightScale, 110 * m_WidthScale, 30 * m_HeightScale ), m_Lifelines[2] );

        // Drawn last so the divider lies over the lifeline row.
        GUI.DrawTexture( new Rect( 0 * m_WidthScale, 780 * m_HeightScale, 960 * m_WidthScale, 100 * m_HeightScale ), divider );
    }


    /// <summary>
    /// Renders the confirmation to the player to ask them if they really want to answer.
    /// </summary>
    void OnGUIConfirmation()
    {
        // Set the fonts to correct sizes
        m_HUDSkin.GetStyle( "Inactive" ).fontSize   = (int)( m_AnswerFontSize*m_HeightScale );
        // Confirmation fonts are sized here because this panel is drawn in place of OnGUIAnswers.
        m_HUDSkin.GetStyle( "YesButton" ).fontSize  = (int)( m_ConfirmFontSize*m_HeightScale );
        m_HUDSkin.GetStyle( "NoButton" ).fontSize   = (int)( m_ConfirmFontSize*m_HeightScale );

        // These buttons use the Inactive style as display boxes; their return values are ignored,
        // so clicks on them do nothing.
        GUI.Button( new Rect( 0 * m_WidthScale, 780 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ),
            "\""+m_Answers[m_ChosenAnswer-1]+"\"",
            m_HUDSkin.GetStyle( "Inactive" ) );
        GUI.Button( new Rect( 0 * m_WidthScale, 880 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ),
            "Is this your final answer?",
            m_HUDSkin.GetStyle( "Inactive" ) );
        GUI.Button( new Rect( 0 * m_WidthScale, 1180 * m_HeightScale, 720 * m_WidthScale, 100 * m_HeightScale ), string.Empty, m_HUDSkin.GetStyle( "Inactive" ) );

        // Yes scores and plays a sound according to correctness, then always starts the reveal;
        // Update decides the outcome when the reveal ends.
        if( GUI.Button( new Rect( 0 * m_WidthScale, 980 * m_HeightScale, 360 * m_WidthScale, 200 * m_HeightScale ), "Yes", m_HUDSkin.GetStyle( "YesButton" ) ) )
        {
            if( m_ChosenAnswer == m_CorrectAnswer )
            {
                // Score grows with the whole seconds left, so answering at 12.8 seconds adds 100 ×
                // 12 = 1200 points.
                m_Score += 100*(int)m_QuestionTimer;
                m_SfxAudioSources[2].Play();
                m_SfxAudioSources[8].Stop();
                m_PlayCountdown = false;
            }
            else
            {
                m_SfxAudioSources[3].Play();
            }

            m_State                     = State.Answer;
            m_RenderAnswerShowTime      = m_RenderAnswerTimer;
            m_ConfirmAnswer             = false;
        }
        // No returns to the answer buttons without changing the timer or the stored pick.
        if( GUI.Button( new Rect( 360 * m_WidthScale, 980 * m_HeightScale, 360 * m_WidthScale, 200 * m_HeightScale ),
            "No", m_HUDSkin.GetStyle( "NoButton" ) ) )
        {
            m_ConfirmAnswer = false;
            m_SfxAudioSources[1].Play();
        }
    }

    /// <summary>
    /// Sets up the UI to render the next question.
    /// </summary>
    void NextQuestion()
    {
        // Stops any countdown still playing and re-arms it for the new question's full timer.
        m_SfxAudioSources[8].Stop();
        m_PlayCountdown = true;
        m_QuestionTimer     = m_TimePerQuestion;
        m_QuestionNumber++;
        m_State             = State.Question;

        // Pick a random bone from the list of possible bones and don't let it be the same as the previous question
        int newAnswerIndex  = m_Answer;
        // Rerolls until the index differs from the previous question's, so the same bone never
        // appears twice in a row; on the first call, whatever m_Answer starts with is also
        // excluded.
        while( newAnswerIndex == m_Answer )
        {
            m_Answer            = Random.Range( 0, m_PossibleAnswersLeft.Length );
        }

        // Pick a random bone set from the list to display as in incorrect answer to the player
        ArrayList arList    = new ArrayList();
        for( int i = 0; i < m_RenderBones.Length; i++ )
        {
            arList.Add( m_RenderBones[i].name );
        }
        // Draws four names without replacement, which requires at least four bones; the bone being
        // asked about may itself be among them.
        for( int i = 0; i < 4; i++ )
        {
            int randomAnswer        = Random.Range( 0, arList.Count );
            m_Answers[i]            = (string)arList[randomAnswer];
            arList.RemoveAt( randomAnswer );
        }

        // Pick a random position in the answer list to put the displayed correct value into
        m_CorrectAnswer             = Random.Range( 0, 4 );
        bool modifiedAnswer         = false;
        for( int i = 0; i < 4; i++ )
        {
            // If the correct name was drawn, its existing slot becomes the correct one, so the
            // name never appears twice.
            if( m_Answers[i] == m_PossibleAnswersLeft[m_Answer] )
            {
                m_CorrectAnswer = i;
                modifiedAnswer  = true;
                break;
            }
        }

        if( !modifiedAnswer ) 
        {
            // Otherwise the correct name overwrites one of the four drawn names.
            m_Answers[m_CorrectAnswer]  = m_PossibleAnswersLeft[m_Answer];
        }

        // Converts to 1-based to match m_ChosenAnswer, so index 2 becomes 3, which is label C.
        m_CorrectAnswer++;
    }

    void Use5050()
    {
        // Range with integer bounds excludes the upper bound, so this gives a slot from 1 to 4.
        int rand = Random.Range( 1, 5 );

        // Rerolls until the slot is not the correct one, so the correct answer is never blanked.
        while( rand == m_CorrectAnswer )
        {
            rand            = Random.Range( 1, 5 );
        }

        m_Answers[rand-1]   = string.Empty;

        rand                = Random.Range( 1, 5 );

        // The second slot must be neither the correct one nor the slot already blanked; with the
        // correct answer in slot 2 and slot 4 cleared, this rolls until it gets 1 or 3, leaving
        // the correct answer and one wrong one.
        while( rand == m_CorrectAnswer || m_Answers[rand-1] == string.Empty )
        {
            rand            = Random.Range( 1, 5 );
        }
        m_Answers[rand-1]   = string.Empty;
    }
}
