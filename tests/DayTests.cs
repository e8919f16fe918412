/*
 * Each test builds a fresh room with Room.Open or Room.Day3, feeds it step strings through
 * Room.Play, and checks the Controller's fields and its centre text. The step lists come from
 * Room's helpers. Answer(n) presses down n - 1 times and then z, so Answer(1) is a lone z. Day1,
 * Day2, Day3 and DressYourself place those answers between the z's that move the dialogue on, so
 * each setup replays the earlier days in full.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The days' sequences and endings, played through the start's room.
public class DayTests
{
    [Fact]
    public void Day1_TheDishIsAnsweredAndItsItemKept()
    {
        // These steps are Day1(2) cut just after its answer: three opening z's, then down and z to
        // pick the second dish; the four z's after the assert finish the meal.
        Controller c = Room.Open("z", "z", "z", "down", "z");
        Assert.StartsWith("Very well.\nStraight from the pastures", c.centerText.text);
        Room.Play("z", "z", "z", "z");
        Assert.True(c.hasKnife && c.knife.activeSelf && !c.hasLockpick && c.player.canMove);
    }

    [Fact]
    public void Dialogue_EachLetterIsTypedWithABlipAndSpaceGoesOn()
    {
        Controller c = Room.Open();
        string welcome = "Welcome, I am priest Tierri.\nI hope your accomodations are good enough for someone as great as yourself!";
        string chosen = "The stars have spoken, and revealed that you are the Serpent's Chosen One!";
        Assert.Equal(welcome, c.centerText.text);
        Assert.Equal(welcome.Length, c.GetComponent<AudioSource>().plays);
        Room.Play("space");
        Assert.Equal(chosen, c.centerText.text);
        Assert.Equal(welcome.Length + chosen.Length, c.GetComponent<AudioSource>().plays);
    }

    [Fact]
    public void Answering_TheHighlightWrapsAround()
    {
        Controller c = Room.Open("z", "z", "z", "up");
        // Up from the first of the four options wraps to the fourth; the two ends sit at y -80 and
        // y -140.
        Assert.Equal((4, -140f), (c.questionSelected, c.questionHighlight.transform.localPosition.y));
        Room.Play("down");
        Assert.Equal((1, -80f), (c.questionSelected, c.questionHighlight.transform.localPosition.y));
    }

    [Theory]
    [InlineData(1, 2, 3)]
    [InlineData(3, 0, 1)]
    public void Day2_TheChosenSpeakLinesForOneOrTwoAndAreGoneNextMorning(int offering, int wrongLine, int otherWrongLine)
    {
        // Offering 1 brings only prostituteM, offering 3 brings both; each row lists the two
        // prostituteTalk indices that must not be spoken.
        Controller c = Room.Open(Room.Day1(3));
        Room.Play(Room.Sleep);
        Room.Play(Room.Day2(offering));
        Assert.Equal((true, offering == 3), (c.prostituteM.activeSelf, c.prostituteF.activeSelf));
        // Keeps the text after the first ") " on every printed ProstituteText line.
        string[] said = Room.Play("wait 100").Split('\n').Where(line => line.StartsWith("ProstituteText")).Select(line => line.Substring(line.IndexOf(") ") + 2)).ToArray();
        Assert.NotEmpty(said);
        // A line missing from prostituteTalk gives index -1 and fails as well, since only 0 to 7
        // without the two excluded indices pass.
        Assert.All(said, line => Assert.Contains(Array.IndexOf(c.prostituteTalk, line), Enumerable.Range(0, 8).Except(new[] { wrongLine, otherWrongLine })));
        Room.Play(Room.Sleep);
        Assert.False(c.prostituteM.activeSelf || c.prostituteF.activeSelf);
    }

    [Fact]
    public void Day3_ThePriestDressesTheHeroForTheSacrifice()
    {
        Controller c = Room.Day3(3);
        Room.Play("z", "z", "z", "z", "z");
        Assert.Equal("Let us go...", c.centerText.text);
        Assert.Equal(("Blue", "Hats01"), (c.robeColor, c.player.transform.GetChild(0).GetComponent<tk2dSprite>().spriteName));
        Room.Play("z", "z");
        Assert.StartsWith("The hero did his duty", c.centerText.text);
    }

    [Fact]
    public void Day3_DressedAsTheGodOfTempestWithTheMockSpear()
    {
        Controller c = Room.Day3(2);
        Room.Play(Room.DressYourself(2, 3));
        Assert.Equal(("Brown", 3, true), (c.robeColor, c.hatNum, c.player.canMove));
        // Resting at the bed is refused on day 3. After the nightstand the hero holds the spear,
        // with the knife and broom gone.
        Room.Play("left 300", "z");
        Assert.Equal("The day has come, you cannot rest.", c.centerText.text);
        Room.Play("z");
        Room.Play(Room.To(c, 2), "z", "z");
        Assert.True(c.hasSpear && !c.hasKnife && !c.knife.activeSelf && !c.broom.activeSelf);
        Room.Play("right 300", "z", "z", "z");
        Assert.StartsWith("After this event, nobody questioned", c.centerText.text);
    }

    // Day 1 skewers; day 3 dressed by oneself, the chest's robes worn at the nightstand, out of the door.
    static Controller Outside()
    {
        Controller c = Room.Day3(1);
        Room.Play(Room.DressYourself(1, 1));
        Room.Play(Room.To(c, 3), "z", "z");
        Room.Play(Room.To(c, 2), "z", "z");
        Room.Play("right 300", "z", "z");
        return c;
    }

    [Fact]
    public void Escape_ThePriestsRightAnswersLetTheHeroFlee()
    {
        Controller c = Outside();
        Assert.True(c.room.sprite == c.outsideRoom && !c.interactables.activeSelf && c.guard.activeSelf);
        // Options 2, 3 and 3 answer the three questions in turn.
        Room.Play(Room.Answer(2));
        Room.Play(Room.Answer(3));
        Room.Play(Room.Answer(3));
        Room.Play("z");
        Assert.StartsWith("The hero escaped from his responsabilities", c.centerText.text);
    }

    [Fact]
    public void Escape_AWrongAnswerEndsInTheGuardsBlowAndDoom()
    {
        Controller c = Outside();
        Room.Play(Room.Answer(1));
        Room.Play("z");
        Assert.Equal("The guard swings at you and after a sharp pain, all you see is darkness.", c.centerText.text);
        Room.Play("z");
        Assert.StartsWith("The hero died before he completed his assigned journey.", c.centerText.text);
    }
}
