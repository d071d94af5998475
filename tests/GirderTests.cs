/*
 * Drives the main menu through a Session to make a girder, then checks its position, its animation
 * state and its AnimationState integer by reading the "object Girder" line of show output. Each
 * test begins from Start(). Made taps three buttons at x 360 and then waits three frames. The
 * first test also quits and starts a second run, so its second half runs with the PlayerPrefs
 * written by the first.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GirderTests : PlayerTest
{
    /// <summary>
    /// Flash Cards, Head, Back: MainMenu makes a girder from the prefab on the way back.
    /// </summary>
    static Session Made(Session s)
    {
        // "wait 0.05" is three frames at 1/60 s each, which is why the first check expects x just
        // past -6, near -5.9, rather than exactly -6.
        s.Do("click 360 930", "click 360 730", "click 360 1130", "wait 0.05");
        return s;
    }

    static string Line(Session s)
    {
        // The regex takes only the first matching line, and Trim drops the line ending. With no
        // such line, the result is an empty string, so the asserts fail instead of throwing.
        return Regex.Match(s.Show(), "object Girder at .*").Value.Trim();
    }

    [Fact]
    public void TheGirderEntersAtMinusSixThenSixWalksToTheMiddleTurnsIdlesThenWavesOrWalksOn()
    {
        Session s = Made(Start());
        Assert.Matches("at \\(-5\\.9\\d*, 0, 0\\) state WalkingRight", Line(s));
        s.Do("wait 3.1");
        Assert.Contains("at (0, 0, 0) state ReturnRight", Line(s));
        s.Do("wait 0.5");
        Assert.Contains("state Idle", Line(s));
        s.Do("wait 3");
        Assert.Matches("state (Waving|TurningLeft|TurningRight)", Line(s));

        s.Do("quit");

        // The new run follows a quit that saved PlayerPrefs. After 4.1 s a girder is already
        // walking left from near 6, yet one made by Made still enters walking right from -6.
        s = Start();
        s.Do("wait 4.1");
        Assert.Matches("at \\(5\\.\\d+, 0, 0\\) state WalkingLeft", Line(s));
        Assert.Matches("at \\(-5\\.9\\d*, 0, 0\\) state WalkingRight", Line(Made(s)));
    }

    [Fact]
    public void KeysSendTheGirderToEachWaypointWhereItStopsAndUpEntersDownWaves()
    {
        Session s = Made(Start());
        // The 3.6 s wait covers the roughly 3 s walk to the middle and the half-second turn before
        // Alpha1 is pressed.
        s.Do("wait 3.6", "key Alpha1", "wait 1.6");
        Assert.Contains("at (-3, 0, 0) state ReturnLeft", Line(s));
        s.Do("key Alpha3", "wait 3.1");
        Assert.Contains("at (3, 0, 0) state ReturnRight", Line(s));
        s.Do("key Alpha2", "wait 1.6");
        Assert.Contains("at (0, 0, 0) state ReturnLeft", Line(s));

        s.Do("key DownArrow");
        Assert.Contains("state Waving", Line(s));
        s.Do("key UpArrow");
        Assert.Contains("at (6, 0, 0)", Line(s));
        Assert.Equal(Girder.State.ENTERING, s.Find<Girder>().m_State);
    }

    [Fact]
    public void AnimationKeysTurnLeftOrRightAndWaveThenSettleAfterASecond()
    {
        Session s = Made(Start());
        (string command, int now, int after)[] steps =
        {
            ("key A", 3, 1), ("key D", 1, 1), ("key Space", 7, 0), ("key D", 4, 2), ("key A", 2, 2),
            ("key Space", 6, 0), ("key Space", 5, 0),
        };
        // Each step reads AnimationState 0.9 s after the key and again 0.2 s later, bracketing a
        // one-second hold. Space settles to 0, while A and D settle to 1 or 2.
        foreach ((string command, int now, int after) in steps)
        {
            s.Do(command, "wait 0.9");
            Assert.EndsWith("AnimationState " + now, Line(s));
            s.Do("wait 0.2");
            Assert.EndsWith("AnimationState " + after, Line(s));
        }
    }
}
