/*
 * Plays the quiz scene through a Session and checks both the Game component's fields and the draw
 * output. Play reaches the first question of the Head region. Pick, Yes and Wrong turn answer
 * numbers into taps, with Wrong choosing an answer that is neither correct nor blanked. ShownBone
 * and Answers read the dump for the bone picture and the A to D labels. LoseAllLives is shared
 * with MenuTests to reach the end screen, and Table reads a region's 25 stored scores to check how
 * the end screen rewrote them.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class QuizTests : PlayerTest
{
    /// <summary>
    /// Every offered answer in a Head game must be one of these names.
    /// </summary>
    static readonly string[] s_HeadBones = { "Frontal", "Parietal", "Temporal", "Occipital", "Sphenoid", "Mandible" };

    /// <summary>
    /// This is the Yes button of the confirm prompt; 540 1080 is No.
    /// </summary>
    const string Yes = "click 180 1080";

    static string ShownBone(string show)
    {
        // The bone picture is the texture drawn at (0, 200, 720, 580). If none is drawn, the
        // result is empty.
        return Regex.Match(show, "DrawTexture \"(\\w+)\" \\(0, 200, 720, 580\\)").Groups[1].Value;
    }

    static string[] Answers(string show)
    {
        // \w* lets an answer blanked by the lifeline come out as an empty entry and keep its slot.
        return Regex.Matches(show, "Label \"[A-D]\\. (\\w*)\"").Select(m => m.Groups[1].Value).ToArray();
    }

    /// <summary>
    /// A tap on answer 1 to 4 (A to D).
    /// </summary>
    static string Pick(int answer)
    {
        // Answer 1 is tapped at y 930 and answer 4 at y 1230.
        return "click 360 " + (830 + 100 * answer);
    }

    static int Wrong(Game game)
    {
        // m_Answers is zero-based while answers are numbered from 1, hence i - 1. First throws if
        // every other answer is blank.
        return Enumerable.Range(1, 4).First(i => i != game.m_CorrectAnswer && game.m_Answers[i - 1] != string.Empty);
    }

    static int[] Table(string region)
    {
        return Enumerable.Range(0, 25).Select(i => PlayerPrefs.GetInt(i + "_Highscores_" + region + "_Score")).ToArray();
    }

    /// <summary>
    /// From a new main menu: Start, then Head, then half a second of the first question.
    /// </summary>
    Session Play()
    {
        Session s = Start();
        s.Do("click 360 730", "click 360 730", "wait 0.5");
        return s;
    }

    /// <summary>
    /// Answers wrong until the end screen loads; returns what was printed.
    /// </summary>
    public static string LoseAllLives(Session s)
    {
        Game game = s.Find<Game>();
        string output = string.Empty;
        // Each round waits 2.1 seconds so the reveal ends and the life is taken. The loop stops
        // once the scene leaves Gameplay, which the tests expect on the third miss.
        for (int i = 0; i < 3 && Engine.Scene == "Gameplay"; i++)
        {
            output += s.Do(Pick(Wrong(game)), Yes, "wait 2.1");
        }
        // The extra wait lets the end screen appear before returning.
        return output + s.Do("wait 0.1");
    }

    [Fact]
    public void StartThenHeadStoresTheChoiceAndAsksWithFourDifferentNames()
    {
        Session s = Start();
        s.Do("click 360 730", "click 360 730", "wait 1");

        Assert.Equal("Head", PlayerPrefs.GetString("BoneType"));
        Assert.Equal("Endless", PlayerPrefs.GetString("GameMode"));
        string show = s.Show();
        Assert.StartsWith("scene Gameplay", show);
        Assert.Contains("Label \"1. Which bone is this?\"", show);
        string[] answers = Answers(show);
        // The four answers are distinct, and the bone on screen is one of them.
        Assert.Equal(4, answers.Distinct().Count());
        Assert.All(answers, a => Assert.Contains(a, s_HeadBones));
        Assert.Contains(ShownBone(show), answers);
    }

    [Fact]
    public void APickAsksToConfirmNoGoesBackAndYesOnTheRightAnswerScoresWholeSecondsLeft()
    {
        Session s = Play();
        Game game = s.Find<Game>();
        int wrong = Wrong(game);
        string show = s.Do(Pick(wrong), "wait 0.05", "show");
        Assert.Contains("Button \"Is this your final answer?\"", show);
        // The prompt repeats the picked answer in quotes.
        Assert.Contains("Button \"\"" + game.m_Answers[wrong - 1] + "\"\"", show);
        // No clears the prompt and leaves all four answers.
        show = s.Do("click 540 1080", "wait 0.05", "show");
        Assert.False(game.m_ConfirmAnswer);
        Assert.Equal(4, Answers(show).Length);

        string bone = ShownBone(show);
        int right = game.m_CorrectAnswer;
        s.Do(Pick(right), Yes);
        // The score is 100 times the whole seconds left, since the timer is cast to int. Play and
        // the short waits use about half a second, so about 19 seconds remain and the score is
        // 1900. The test only requires at least 1800.
        Assert.Equal(100 * (int)game.m_QuestionTimer, game.m_Score);
        Assert.True(game.m_Score >= 1800);
        // The right answer is marked at y 780 + 100 * right, 50 above its tap point.
        Assert.Contains("DrawTexture \"Correct Answer\" (0, " + (780 + 100 * right) + ", ", s.Do("wait 1", "show"));
        show = s.Do("wait 1.1", "show");
        Assert.Contains("Label \"2. Which bone is this?\"", show);
        Assert.NotEqual(bone, ShownBone(show));
        // A right answer keeps all three lives.
        Assert.Equal(new[] { true, true, true }, game.m_Lives);
    }

    [Fact]
    public void RightAnswersNeverRepeatTheBoneAndUnderOneSecondLeftScoresNothing()
    {
        Session s = Play();
        Game game = s.Find<Game>();
        string bone = ShownBone(s.Show());
        for (int i = 0; i < 8; i++)
        {
            string next = ShownBone(s.Do(Pick(game.m_CorrectAnswer), Yes, "wait 2.1", "show"));
            Assert.NotEqual(bone, next);
            bone = next;
        }
        int score = game.m_Score;
        // Waiting 19.2 seconds leaves under one second, so (int) of the timer is 0 and the score
        // does not move.
        s.Do("wait 19.2", Pick(game.m_CorrectAnswer), Yes);
        Assert.InRange(game.m_QuestionTimer, 0f, 1f);
        Assert.Equal(score, game.m_Score);
        s.Do("wait 2.1");
        Assert.Equal(new[] { true, true, true }, game.m_Lives);
        // Nine right answers move the game from question 1 to question 10.
        Assert.Equal(10, game.m_QuestionNumber);
    }

    [Fact]
    public void AWrongAnswerOrATimeOutCostsALifeAndTheThirdEndsTheGameSavingScoreAndTime()
    {
        Session s = Play();
        Game game = s.Find<Game>();
        s.Do(Pick(Wrong(game)), Yes);
        // The life is taken only after the reveal, not on Yes.
        Assert.Equal(new[] { true, true, true }, game.m_Lives);
        string show = s.Do("wait 2.1", "show");
        Assert.Equal(new[] { false, true, true }, game.m_Lives);
        Assert.Contains("DrawTexture \"Life Spent\" (513, 131, 40, 40)", show);

        // Letting the 20-second timer run out enters the Answer reveal without any pick.
        s.Do("wait 20");
        Assert.Equal(Game.State.Answer, game.m_State);
        s.Do("wait 2.1");
        Assert.Equal(new[] { false, false, true }, game.m_Lives);

        s.Do(Pick(game.m_CorrectAnswer), Yes, "wait 2.1");
        int score = game.m_Score;
        Assert.True(score > 0);
        s.Do(Pick(Wrong(game)), Yes, "wait 2.1");
        Assert.Equal("End Screen", Engine.Scene);
        Assert.Equal(score, PlayerPrefs.GetInt("Score"));
        // The end screen saves the last score, and the saved Time must fall between 20 and 21.
        Assert.InRange(PlayerPrefs.GetFloat("Time"), 20f, 21f);
    }

    [Fact]
    public void LifelinesBlankTwoWrongAnswersAddFifteenSecondsAndSkipEachOnlyOnce()
    {
        Session s = Play();
        Game game = s.Find<Game>();
        // The lifeline at 120 830 blanks two answers, never the correct one, and is then drawn as
        // inactive.
        string show = s.Do("click 120 830", "wait 0.05", "show");
        int[] blanks = Enumerable.Range(1, 4).Where(i => game.m_Answers[i - 1] == string.Empty).ToArray();
        Assert.Equal(2, blanks.Length);
        Assert.DoesNotContain(game.m_CorrectAnswer, blanks);
        Assert.Contains("DrawTexture \"Lifeline Inactive\" (0, 780, 240, 100)", show);
        s.Do(Pick(blanks[0]));
        // Tapping a blanked answer opens no confirm prompt.
        Assert.False(game.m_ConfirmAnswer);

        float timer = game.m_QuestionTimer;
        Assert.Contains("play Plus 15", s.Do("click 360 830"));
        // The 360 830 lifeline adds 15 seconds; the lower bound allows for a frame of countdown.
        Assert.InRange(game.m_QuestionTimer - timer, 14.9f, 15f);

        int question = game.m_QuestionNumber;
        // Skip at 600 830 moves to the next question with a fresh 20 seconds and costs no life.
        s.Do("click 600 830");
        Assert.Equal(question + 1, game.m_QuestionNumber);
        Assert.Equal(20f, game.m_QuestionTimer);
        Assert.Equal(new[] { true, true, true }, game.m_Lives);

        // Each lifeline works only once, so a second press leaves the question, the answers and
        // the running timer as they are.
        s.Do("click 120 830", "click 360 830", "click 600 830");
        Assert.Equal(question + 1, game.m_QuestionNumber);
        Assert.DoesNotContain(string.Empty, game.m_Answers);
        Assert.True(game.m_QuestionTimer < 20f);
    }

    [Fact]
    public void LifelinesDoNothingDuringTheRevealAndPlusFifteenStopsTheCountdown()
    {
        Session s = Play();
        Game game = s.Find<Game>();
        // These lifeline taps come during the reveal and must neither be used up nor blank
        // answers.
        s.Do(Pick(Wrong(game)), Yes, "click 120 830", "click 360 830", "click 600 830");
        Assert.Equal(new[] { true, true, true }, game.m_LifelinesAvailable);
        Assert.DoesNotContain(string.Empty, game.m_Answers);

        // About 15 seconds into the next question, the low-time countdown sound starts.
        Assert.Contains("play Countdown", s.Do("wait 2.1", "wait 15.2"));
        // Adding 15 seconds stops it, and it starts again once time runs low once more.
        Assert.Contains("stop Countdown", s.Do("click 360 830"));
        Assert.Contains("play Countdown", s.Do("wait 15"));
    }

    [Fact]
    public void PauseStopsTheTimersShowsTimeAndScoreAndResumeRestartAndMainMenuWork()
    {
        Session s = Play();
        Game game = s.Find<Game>();
        // Escape pauses the game, and both the question timer and the game clock hold still for
        // the 3 seconds.
        s.Do("key Escape");
        float timer = game.m_QuestionTimer;
        float time = game.m_GameTime;
        string show = s.Do("wait 3", "show");
        Assert.Equal(timer, game.m_QuestionTimer);
        Assert.Equal(time, game.m_GameTime);
        Assert.Contains("Label \"- Pause Menu -\"", show);
        // The pause screen shows the game clock, here 00:00, and the score, here 0.
        Assert.Contains("Label \"00:00\" (327, 806, 300, 50)", show);
        Assert.Contains("Label \"0\" (327, 906, 300, 50)", show);

        s.Do("click 360 430");
        Assert.Equal(Game.State.Question, game.m_State);
        // 67 48 is the pause button. Restart reloads Gameplay with a new Game back at question 1.
        s.Do("click 67 48", "click 360 530", "wait 0.1");
        Assert.Equal("Gameplay", Engine.Scene);
        Assert.NotSame(game, s.Find<Game>());
        Assert.Equal(1, s.Find<Game>().m_QuestionNumber);

        s.Do("click 67 48", "click 360 630", "wait 0.1");
        Assert.Equal("Main Menu", Engine.Scene);
        // Leaving to the main menu sets RenderSplashScreen to 0, so no splash is shown.
        Assert.Equal(0, PlayerPrefs.GetInt("RenderSplashScreen"));
    }

    [Fact]
    public void EscapeFromPauseReturnsToTheRevealItWasIn()
    {
        Session s = Play();
        Game game = s.Find<Game>();
        // The game is paused one second into a reveal.
        s.Do(Pick(Wrong(game)), Yes, "wait 1", "key Escape");
        float reveal = game.m_RenderAnswerShowTime;
        s.Do("wait 3", "key Escape");
        Assert.Equal(Game.State.Answer, game.m_State);
        // The reveal time is frozen during the pause, and lives are intact because the reveal
        // never finished.
        Assert.Equal(reveal, game.m_RenderAnswerShowTime);
        Assert.Equal(new[] { true, true, true }, game.m_Lives);
    }

    [Fact]
    public void TheEndScreenShowsTheResultAndABeatenEntryIsReplacedWithTheRestShiftedDown()
    {
        Session s = Play();
        Game game = s.Find<Game>();
        s.Do(Pick(game.m_CorrectAnswer), Yes, "wait 2.1");
        int score = game.m_Score;
        string show = LoseAllLives(s) + s.Show();
        Assert.Contains("Label \"- NEW HIGHSCORE -\"", show);
        Assert.Contains("Label \"" + score + "\" (327, 906, 300, 50)", show);
        Assert.Contains("Label \"00:00\" (327, 806, 300, 50)", show);

        // The slot is the first seeded row scoring below the new score. For example, a score of
        // 1900 gives row 7, whose seeded score is 1800.
        int slot = Enumerable.Range(0, 25).First(i => 2500 - 100 * i < score);
        int[] kept = Enumerable.Range(0, 24).Select(i => 2500 - 100 * i).ToArray();
        // Rows above the slot stay, the new score goes in, the rest shift down, and the old row 24
        // drops off.
        Assert.Equal(kept.Take(slot).Append(score).Concat(kept.Skip(slot)), Table("Head"));
        Assert.Equal(Today, PlayerPrefs.GetString(slot + "_Highscores_Head_Date"));
        // Only the Head table changes.
        Assert.Equal(2500 - 100 * 24, Table("Upper")[24]);

        s.Do("click 360 530", "wait 0.1");
        Assert.Equal("Main Menu", Engine.Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("RenderSplashScreen"));
        show = s.Do("click 360 1030", "click 360 730", "wait 0.1", "show");
        // Row slot is drawn at y 180 + 100 * slot + 20, so slot 7 is at 900.
        Assert.Contains("Label \"" + (slot + 1) + "\" (0, " + (180 + 100 * slot + 20) + ", 52, 53)", show);
        Assert.Contains("Label \"" + score + "\" (546, " + (180 + 100 * slot + 20) + ", 146, 53)", show);
    }

    [Fact]
    public void AScoreThatBeatsNoEntryChangesNothingAndPlayAgainStartsANewGame()
    {
        Session s = Play();
        // With no right answer, the score is 0, which beats no seeded entry.
        string show = LoseAllLives(s) + s.Show();
        Assert.Equal("End Screen", Engine.Scene);
        Assert.DoesNotContain("NEW HIGHSCORE", show);
        Assert.Equal(Enumerable.Range(0, 25).Select(i => 2500 - 100 * i), Table("Head"));

        // Play Again starts a fresh game at question 1.
        s.Do("click 360 430", "wait 0.1");
        Assert.Equal("Gameplay", Engine.Scene);
        Assert.Equal(1, s.Find<Game>().m_QuestionNumber);
    }
}
