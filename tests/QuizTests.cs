using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class QuizTests : PlayerTest
{
    static readonly string[] s_HeadBones = { "Frontal", "Parietal", "Temporal", "Occipital", "Sphenoid", "Mandible" };

    static string ShownBone(string show)
    {
        return Regex.Match(show, "DrawTexture \"(\\w+)\" \\(0, 200, 720, 580\\)").Groups[1].Value;
    }

    static string[] Answers(string show)
    {
        return Regex.Matches(show, "Label \"[A-D]\\. (\\w*)\"").Select(m => m.Groups[1].Value).ToArray();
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
        Assert.Equal(4, answers.Distinct().Count());
        Assert.All(answers, a => Assert.Contains(a, s_HeadBones));
        Assert.Contains(ShownBone(show), answers);
    }
}
