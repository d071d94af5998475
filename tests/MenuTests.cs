/*
 * Drives the main menu through a Session with typed click, key and wait commands, then checks the
 * printed draw output, the MainMenu component's fields and the saved PlayerPrefs. Column and Card
 * read label text out of a "show" dump by where the label is drawn, and Cards pages through flash
 * cards with the Next button. Each test starts on its own prefs folder, and a second Start on that
 * folder is the next launch, so the persistence tests see what the first run saved. Several checks
 * depend on the seeded tables: 25 rows per region, with scores from 2500 down in steps of 100.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : PlayerTest
{
    /// <summary>
    /// The x is matched exactly between "(" and ", ", so Column(show, 0) picks rank labels drawn at
    /// x 0 and not ones at 546. Results keep output order, which is top to bottom in the high-score
    /// list.
    /// </summary>
    static string[] Column(string show, int x)
    {
        return Regex.Matches(show, "Label \"([^\"]*)\" \\(" + x + ", ").Select(m => m.Groups[1].Value).ToArray();
    }

    static string Card(Session s)
    {
        // The short wait lets the screen settle before the dump. Only a single-word label at (0,
        // 880) counts, and no match yields an empty string.
        return Regex.Match(s.Do("wait 0.05", "show"), "Label \"(\\w+)\" \\(0, 880, ").Groups[1].Value;
    }

    /// <summary>
    /// The next count cards, from the one shown on.
    /// </summary>
    static string[] Cards(Session s, int count)
    {
        // Each card is read before the click, so the first entry is the card on screen now, and
        // afterwards the view sits count cards further on.
        return Enumerable.Range(0, count).Select(i =>
        {
            string card = Card(s);
            s.Do("click 540 1030");
            return card;
        }).ToArray();
    }

    [Fact]
    public void FirstRunSeedsVolumesAndDefaultScoresAndALaterStartKeepsWhatWasSaved()
    {
        Session s = Start();
        s.Do("wait 0.1");
        Assert.Equal(75f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(75f, PlayerPrefs.GetFloat("SFXVolume"));
        foreach (string region in new[] { "Head", "Upper", "Lower", "All" })
        {
            for (int i = 0; i < 25; i++)
            {
                // Row i holds 2500 - 100 * i, so row 0 is 2500 and row 24 is 100, each dated
                // Today.
                Assert.Equal(2500 - 100 * i, PlayerPrefs.GetInt(i + "_Highscores_" + region + "_Score"));
                Assert.Equal(Today, PlayerPrefs.GetString(i + "_Highscores_" + region + "_Date"));
            }
        }

        // Options, then a click on the music slider lowers it to 50. After the quit, a fresh Start
        // must keep 50 and not reseed 75.
        s.Do("click 360 830", "click 460 830", "quit");
        Start().Do("wait 0.1");
        Assert.Equal(50f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(75f, PlayerPrefs.GetFloat("SFXVolume"));
    }

    [Fact]
    public void AfterAQuitTheNextStartShowsEachSplashThenTheMainMenuWithAGirder()
    {
        // On a fresh folder no splash is drawn. Escape on the main menu quits and saves
        // RenderSplashScreen as 1, which makes the next start show both splashes.
        Assert.DoesNotContain("Splash", Start().Do("wait 0.1", "show", "key Escape"));
        Assert.False(Engine.Running);
        Assert.Contains("\"RenderSplashScreen\":1", SavedPrefs());

        Session s = Start();
        Assert.Contains("DrawTexture \"Splash 1\"", s.Do("wait 1", "show"));
        Assert.Contains("DrawTexture \"Splash 2\"", s.Do("wait 2", "show"));
        string menu = s.Do("wait 2", "show");
        Assert.Contains("Label \"- Main Menu -\"", menu);
        Assert.Contains("object Girder", menu);
    }

    [Fact]
    public void MenuButtonsBackAndEscapeLeadWhereTheCodeSaysAndExitQuitsSaving()
    {
        Session s = Start();
        s.Do("wait 0.1");
        // The component is fetched once and its m_State is read after every step, so each step
        // must not reload the scene.
        MainMenu menu = s.Find<MainMenu>();
        (string command, MainMenu.State state)[] steps =
        {
            ("click 360 830", MainMenu.State.Options), ("key Escape", MainMenu.State.MainMenu),
            ("click 360 930", MainMenu.State.FlashCardsSelect), ("click 360 1130", MainMenu.State.MainMenu),
            ("click 360 1030", MainMenu.State.HighScoresSelect), ("click 360 730", MainMenu.State.HighScores),
            ("key Escape", MainMenu.State.HighScoresSelect), ("key Escape", MainMenu.State.MainMenu),
            ("click 360 730", MainMenu.State.LevelSelect), ("click 360 1130", MainMenu.State.MainMenu),
            ("click 360 830", MainMenu.State.Options), ("click 360 1030", MainMenu.State.Credits),
            ("key Escape", MainMenu.State.Options), ("click 360 1130", MainMenu.State.MainMenu),
        };
        // Order matters because one screen position is a different button on each screen. For
        // example, 360 730 opens LevelSelect from the main menu but HighScores from
        // HighScoresSelect.
        foreach ((string command, MainMenu.State state) in steps)
        {
            s.Do(command);
            Assert.Equal(state, menu.m_State);
        }
        Assert.Contains("Label \"- Main Menu -\"", s.Do("wait 0.1", "show"));

        // Escape out of a full-screen view brings the girder back as its Back button does.
        foreach ((string screen, string view) in new[] { ("click 360 930", "click 360 730"), ("click 360 1030", "click 360 730"), ("click 360 830", "click 360 1030") })
        {
            // The trailing 360 1130 returns to the main menu, so each pair starts from there.
            // Single means exactly one girder, with none doubled after Escape.
            string show = s.Do(screen, view, "key Escape", "wait 0.1", "show", "click 360 1130");
            Assert.Single(Regex.Matches(show, "object Girder"));
        }

        // On the main menu, 673 1230 exits, stops the engine and saves the splash flag.
        s.Do("click 673 1230");
        Assert.False(Engine.Running);
        Assert.Contains("\"RenderSplashScreen\":1", SavedPrefs());
    }

    [Fact]
    public void OptionsSlidersSetAndSaveVolumesAndCreditsScrollThenStartAgain()
    {
        Session s = Start();
        // Music goes to 50 and SFX to 25, and then Credits opens. The last click sound plays at
        // 0.25, which is the new SFX volume divided by 100.
        string played = s.Do("click 360 830", "click 460 830", "click 360 930", "click 360 1030");
        Assert.Equal(50f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(25f, PlayerPrefs.GetFloat("SFXVolume"));
        Assert.EndsWith("play Click 0.25" + Environment.NewLine, played);

        MainMenu menu = s.Find<MainMenu>();
        s.Do("wait 10");
        // These two points in time pin the credits scroll position: near 280 after 10 seconds, and
        // between 1250 and 1280 after 33 seconds in all.
        Assert.InRange(menu.m_CreditsYPosition, 279f, 281f);
        s.Do("wait 23");
        Assert.InRange(menu.m_CreditsYPosition, 1250f, 1280f);
        // Back from Credits lands on Options with the girder drawn again.
        s.Do("click 360 1130", "wait 0.1");
        Assert.Equal(MainMenu.State.Options, menu.m_State);
        Assert.Contains("object Girder", s.Show());

        // The game music volume is 0.5, from the music setting of 50 saved earlier in this test.
        Assert.Contains("play Endless Music 0.5", s.Do("click 360 1130", "click 360 730", "click 360 730", "wait 0.1"));
        Assert.Contains("play End Music 0.5", QuizTests.LoseAllLives(s));
    }

    [Fact]
    public void FlashCardsAreSortedByNameAndWrapRoundBothWays()
    {
        Session s = Start();
        s.Do("click 360 930", "click 360 730");
        // The head deck is in name order, and a sixth Next wraps back to Frontal. Previous at 180
        // 1030 then wraps from the first card to the last.
        Assert.Equal(new[] { "Frontal", "Mandible", "Occipital", "Parietal", "Sphenoid", "Temporal" }, Cards(s, 6));
        Assert.Equal("Frontal", Card(s));
        s.Do("click 180 1030");
        Assert.Equal("Temporal", Card(s));

        s.Do("click 360 1130", "click 360 1030");
        // The deck opened from the third flash-card button must hold 18 distinct names, sorted by
        // ordinal comparison that ignores case.
        string[] all = Cards(s, 18);
        Assert.Equal(18, all.Distinct().Count());
        Assert.Equal(all.OrderBy(c => c, StringComparer.OrdinalIgnoreCase), all);
        Assert.Contains("Femur", all);
        Assert.Contains("Ulna", all);
    }

    [Fact]
    public void HighscoresListTheRegionsRowsScrollWithinBoundsAndSortReverses()
    {
        Session s = Start();
        // The second button on the select screen opens the Upper Extremities table.
        string show = s.Do("click 360 1030", "click 360 830", "wait 0.1", "show");
        Assert.Contains("Label \"- Upper Extremities -\"", show);
        // Scores are drawn at x 546, ranks at x 0 and dates at x 74.
        Assert.Equal(Enumerable.Range(0, 25).Select(i => (2500 - 100 * i).ToString()), Column(show, 546));
        Assert.Equal(Enumerable.Range(1, 25).Select(i => i.ToString()), Column(show, 0));
        Assert.All(Column(show, 74), d => Assert.Equal(Today, d));

        MainMenu menu = s.Find<MainMenu>();
        // Scrolling up from the start stays at 180, its upper bound.
        s.Do("click 154 1230", "wait 0.1");
        Assert.Equal(180f, menu.m_HighscoresOffset);
        for (int i = 0; i < 20; i++)
        {
            s.Do("click 570 1230");
        }
        s.Do("wait 0.1");
        // Twenty presses are more than enough to reach the lower bound. That bound is 180 - 25 *
        // 100 + 100 = -1320.
        Assert.Equal(-1320f, menu.m_HighscoresOffset);

        show = s.Do("click 31 140", "wait 0.1", "show");
        // The sort toggle reverses the rows, so scores run 100 to 2500 and each row keeps its
        // rank: 25 down to 1.
        Assert.Equal(Enumerable.Range(0, 25).Select(i => (100 + 100 * i).ToString()), Column(show, 546));
        Assert.Equal(Enumerable.Range(1, 25).Select(i => (26 - i).ToString()), Column(show, 0));

        // Opening a region again reloads the stored order, so the ranks count from its top score.
        show = s.Do("click 673 1230", "click 360 730", "wait 0.1", "show");
        // Rank 1 again sits on 2500, the top stored score.
        Assert.Equal("2500", Column(show, 546)[0]);
        Assert.Equal(Enumerable.Range(1, 25).Select(i => i.ToString()), Column(show, 0));
    }

    [Fact]
    public void MoreGamesOpensTheStoreAddressAndNothingElseHappens()
    {
        Session s = Start();
        s.Do("wait 0.1");
        // The output must be exactly one "open" line with an https address and a click at 0.75,
        // the seeded SFX volume over 100. The state and scene stay unchanged.
        Assert.Matches("^open https://\\S+\\s+play Click 0\\.75\\s*$", s.Do("click 360 1130", "wait 0.1"));
        Assert.Equal(MainMenu.State.MainMenu, s.Find<MainMenu>().m_State);
        Assert.Equal("Main Menu", Engine.Scene);
    }
}
