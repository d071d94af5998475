// The scenes the scripts load by name, built in code with the inspector values they expect.
// Textures are blank placeholders named after what they stand for.
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// This must run before Engine.Open. Each builder runs again on every load of its scene,
    /// because Engine.Load clears the objects first, so a reloaded scene gets fresh objects and
    /// textures.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["Main Menu"] = MainMenuScene;
        Engine.Scenes["Gameplay"] = GameplayScene;
        Engine.Scenes["End Screen"] = EndScreenScene;
    }

    static void MainMenuScene()
    {
        // The waypoints are plain scene objects on the x axis at -3, 0 and 3, in left-to-right
        // order, and they go away with the scene when another loads.
        GameObject[] waypoints = { Waypoint("LEFT", -3f), Waypoint("MIDDLE", 0f), Waypoint("RIGHT", 3f) };

        // Engine.Prefab keeps the girder out of Engine.objects, so it never starts or updates.
        // Only copies made by Object.Instantiate run; each copy gets a cloned Animator dictionary,
        // but through MemberwiseClone all copies share this one waypoints array.
        GameObject girderPrefab = Engine.Prefab("Girder");
        // Player.Show lists only objects that have an Animator, so this component is what makes a
        // girder appear in show output.
        girderPrefab.AddComponent<Animator>();
        Girder girder = girderPrefab.AddComponent<Girder>();
        // The waits in GirderTests line up with these values: about 3 s to walk from -6 to 0 at 2
        // units a second, 0.5 s from ReturnRight to Idle, and then 3 s of Idle.
        girder.m_fMovementSpeed = 2f;
        girder.m_fIdleTime = 3f;
        girder.m_fEpsilon = 0.05f;
        girder.m_TurnTime = 0.5f;
        girder.m_WaveTime = 2f;
        girder.m_Waypoints = waypoints;
        girderPrefab.AddComponent<GirderAnimation>();

        // A GameObject made with new joins Engine.objects at once, so the menu gets Start on the
        // first frame after Open.
        MainMenu menu = new GameObject("Main Menu").AddComponent<MainMenu>();
        // 720 by 1280 equals the fixed Screen.width and Screen.height of the stub, and all three
        // scenes use it.
        menu.m_PreferredScreenSize = new Vector2(720f, 1280f);
        menu.m_FontSize = 40;
        menu.m_HeaderFontSize = 50;
        menu.m_FlashCardBoneNameFontSize = 50;
        menu.m_MusicVolume = 75f;
        menu.m_SfxVolume = 75f;
        menu.m_SplashScreenShowTime = 2f;
        menu.m_HighscoresScrollRate = 100f;
        menu.m_CreditsResetYPosition = 1280f;
        menu.m_CreditsScrollRate = 100;
        // A clip carries only its name, which AudioSource.Play prints along with the volume.
        menu.m_AudioClips = new[] { Clip("Menu Music"), Clip("Menu Music 2"), Clip("Click"), Clip("Back") };
        menu.m_SplashScreenTextures = Blanks("Splash", 2);
        menu.m_MainMenuTextures = Blanks("Main Menu", 2);
        menu.m_OptionsTextures = Blanks("Options", 7);
        // This is the only height other than 1 in this file: the second credits texture is 2000
        // pixels tall.
        menu.m_CreditsTextures = new[] { Blank("Credits 1", 1), Blank("Credits 2", 2000) };
        menu.m_FlashCardsTextures = Blanks("Flash Cards", 6);
        menu.m_HighscoresTextures = Blanks("Highscores", 14);
        menu.m_Header = Blank("Header", 1);
        menu.m_Footer = Blank("Footer", 1);
        menu.m_BackButtonArrow = Blank("Back Arrow", 1);
        menu.m_MainMenuSkin = new GUISkin();
        menu.m_HighscoresSkin = new GUISkin();
        menu.m_HeaderGUIStyle = new GUIStyle();
        // The menu holds the prefab itself, which stays outside the scene, so any girder seen in
        // the scene is a copy made from it.
        menu.m_GirderPrefab = girderPrefab;
    }

    static void GameplayScene()
    {
        Game game = new GameObject("Game").AddComponent<Game>();
        game.m_HUDSkin = new GUISkin();
        game.m_PreferredScreenSize = new Vector2(720f, 1280f);
        game.m_AnswerFontSize = 40f;
        game.m_TimerFontSize = 30f;
        game.m_PauseMenuHeaderFontSize = 50f;
        game.m_ConfirmFontSize = 50f;
        // Lives and lifelines each start as three true entries. The lifeline array has as many
        // entries as the three m_Lifelines textures below.
        game.m_Lives = new[] { true, true, true };
        game.m_LifelinesAvailable = new[] { true, true, true };
        game.m_TimePerQuestion = 20f;
        game.m_RenderAnswerTimer = 2f;
        game.m_TimeToPlayCountdownAt = 5f;
        game.m_MusicAudioClips = new[] { Clip("Endless Music"), Clip("Score Attack Music"), Clip("Time Attack Music"), Clip("Time Trial Music") };
        // Click and Back appear again in each scene, each time as a separate AudioClip with the
        // same name.
        game.m_SfxAudioClips = new[] { Clip("Click"), Clip("Back"), Clip("Correct"), Clip("Wrong"), Clip("50-50"), Clip("Plus 15"), Clip("Skip"), Clip("Spare"), Clip("Countdown") };
        game.background = Blank("Background", 1);
        game.divider = Blank("Divider", 1);
        game.banner = Blank("Banner", 1);
        game.clock = Blank("Clock", 1);
        game.timerBox = Blank("Timer Box", 1);
        game.questionBox = Blank("Question Box", 1);
        game.m_CorrectAnswerTexture = Blank("Correct Answer", 1);
        game.m_WrongAnswerTexture = Blank("Wrong Answer", 1);
        game.m_Box = Blank("Box", 1);
        game.m_Spacer = Blank("Spacer", 1);
        game.m_PauseMenuResumeIcon = Blank("Resume Icon", 1);
        game.m_PauseMenuRestartIcon = Blank("Restart Icon", 1);
        game.m_PauseMenuMainMenuIcon = Blank("Main Menu Icon", 1);
        game.m_ScoreArea = Blank("Score Area", 1);
        // Index 0 is the spent-life texture and index 1 the full one.
        game.m_LifeTextures = new[] { Blank("Life Spent", 1), Blank("Life", 1) };
        game.m_PauseMenuTextures = Blanks("Pause Menu", 2);
        game.m_LinelineInactive = Blank("Lifeline Inactive", 1);
        game.m_Lifelines = new[] { Blank("50-50", 1), Blank("Plus 15", 1), Blank("Skip", 1) };
        game.m_PauseMenuHeaderGUIStyle = new GUIStyle();
    }

    static void EndScreenScene()
    {
        End end = new GameObject("End").AddComponent<End>();
        end.m_EndSkin = new GUISkin();
        end.m_PreferredScreenSize = new Vector2(720f, 1280f);
        end.m_FontSize = 40f;
        end.m_MusicAudioClips = new[] { Clip("End Music") };
        end.m_SfxAudioClips = new[] { Clip("Click"), Clip("Back") };
        end.m_Box = Blank("Box", 1);
        end.m_Spacer = Blank("Spacer", 1);
        end.m_NewHighscore = Blank("New Highscore", 1);
        end.m_EndTextures = Blanks("End", 2);
        end.m_EndMenuHeaderGUIStyle = new GUIStyle();
    }

    /// <summary>
    /// A waypoint holds only its Transform, placed at (x, 0, 0).
    /// </summary>
    static GameObject Waypoint(string name, float x)
    {
        GameObject waypoint = new GameObject(name);
        waypoint.transform.position = new Vector3(x, 0f, 0f);
        return waypoint;
    }

    static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    /// <summary>
    /// A Texture2D of width 1 and the given height, with no pixels. GUI.DrawTexture records its
    /// name, so these names show up in the show output.
    /// </summary>
    static Texture2D Blank(string name, int height)
    {
        Texture2D texture = new Texture2D(1, height);
        texture.name = name;
        return texture;
    }

    static Texture2D[] Blanks(string name, int count)
    {
        // Names are numbered from 1, so Blanks("End", 2) gives "End 1" and "End 2", each 1 pixel
        // tall.
        return Enumerable.Range(1, count).Select(i => Blank(name + " " + i, 1)).ToArray();
    }
}
