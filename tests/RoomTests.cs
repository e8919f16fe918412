/*
 * Each test opens a fresh room played through Day1, walks the hero with "left n", "right n" or
 * Room.To, and uses furniture with z. It then checks flags, clips, positions and the centre text.
 * The positions asserted below fit a start at x -20 and 2 units per step, which is why Room.To
 * halves the distance.
 */
using UnityEngine;
using Xunit;

// Walking the room and using what is in it, played through the start's room.
public class RoomTests
{
    [Fact]
    public void Walking_ClimbsTheStepStopsAtTheWallAndZUsesOnlyWhatIsInReach()
    {
        Controller c = Room.Open(Room.Day1(3));
        Transform hero = c.player.transform;
        // Nothing is in reach at the starting spot, so this z leaves the text empty.
        Room.Play("z");
        Assert.True(c.player.canMove && c.centerText.text == "");
        Room.Play("right 20");
        // Twenty steps of 2 units take the hero from x -20 to 20, and the next twenty take him to
        // 60, where y has gone from -63 to -64.
        Assert.Equal((20f, -63f), (hero.position.x, hero.position.y));
        Room.Play("right 20");
        Assert.Equal((60f, -64f), (hero.position.x, hero.position.y));
        // Three hundred steps would be 600 units, but the hero halts at x -184. The walk clip
        // appears only on screens printed while moving; Idle is back afterwards.
        Assert.Contains("Player (-184, -64) Walk (facing left)", Room.Play("left 300"));
        Assert.Equal("Idle", c.player.anim.clip);
        // Room.To measures from where the hero now stands, so a gap of -40 would become "left 20".
        Room.Play(Room.To(c, 2), "z");
        Assert.Equal("A nightstand.\nIts drawer's full of nothing.", c.centerText.text);
    }

    [Fact]
    public void Bed_NotNowKeepsTheDayAndSleepStartsTheNext()
    {
        Controller c = Room.Open(Room.Day1(3));
        // At the bed, down then z is Answer(2), "not now", which leaves day 1 running. The next
        // two z's are the rest of Sleep, since the hero is already at the bed.
        Room.Play("left 300", "z", "down", "z");
        Assert.True(c.player.canMove && c.day == 1);
        Room.Play("z", "z");
        Assert.Equal(2, c.day);
        Assert.StartsWith("Good morning, my child!", c.centerText.text);
    }

    [Fact]
    public void Bookshelf_ReadsOneChapterADay()
    {
        Controller c = Room.Open(Room.Day1(3));
        Room.Play(Room.To(c, 1), "z");
        Assert.Equal("A book catches your eye.", c.centerText.text);
        // Six z's read day 1's chapter to its last line, and the two after close it.
        Room.Play("z", "z", "z", "z", "z", "z");
        Assert.Equal("With the whole body covered in brown mud, the human reached the temple on the top of the mountain.", c.centerText.text);
        Room.Play("z", "z");
        Assert.True(c.player.canMove && c.centerText.text == "");
        Room.Play(Room.Sleep);
        Room.Play(Room.Day2(4));
        // Sleep leaves the hero at the bed, so To is worked out from there; the same z z now opens
        // the next passage.
        Room.Play(Room.To(c, 1), "z", "z");
        Assert.Equal("The place was silent, the air still and the darkness too deep to see anything.", c.centerText.text);
    }

    [Fact]
    public void Chest_IsLockedUntilTheSkewersOpenItThenEmpty()
    {
        Controller c = Room.Open(Room.Day1(3));
        Room.Play(Room.To(c, 3), "z");
        Assert.Equal("A locked chest, you wonder what's inside.", c.centerText.text);
        // A fresh room with dish 1, the skewers, is needed for the chest to open; a second use
        // afterwards finds it empty.
        c = Room.Open(Room.Day1(1));
        Room.Play(Room.To(c, 3), "z");
        Assert.StartsWith("You poke the skewers inside the keyhole", c.centerText.text);
        Assert.True(c.room.sprite == c.openChestRoom && c.hasDisguise && c.disguise.activeSelf && !c.lockpick.activeSelf);
        Room.Play("z", "z");
        Assert.Equal("The chest is empty now.", c.centerText.text);
    }

    [Fact]
    public void Robes_AreWornFromTheNightstandAndComeOffForTheNight()
    {
        Controller c = Room.Open(Room.Day1(1));
        Room.Play(Room.To(c, 3), "z", "z");
        Room.Play(Room.To(c, 2), "z", "z");
        // The robes taken from the chest are put on at the nightstand, so the disguise object
        // hides while worn and the idle clip takes its priest form.
        Assert.True(c.isDisguised && !c.disguise.activeSelf);
        Assert.Equal("IdlePriest", c.player.anim.clip);
        Room.Play(Room.Sleep);
        Assert.Equal("You took off the priest robes before sleeping.", c.centerText.text);
        Room.Play("z");
        // Sleeping takes the robes off but keeps them owned, shows the disguise object again and
        // clears robeColor.
        Assert.True(!c.isDisguised && c.hasDisguise && c.disguise.activeSelf && c.robeColor == "" && c.day == 2);
    }

    [Fact]
    public void Guard_TalksOnDays1And2()
    {
        Controller c = Room.Open(Room.Day1(3));
        // "Not now" at the bookshelf first: it must leave the guard's lines alone.
        Room.Play(Room.To(c, 1), "z", "down", "z");
        Room.Play("right 300", "z");
        Assert.Equal("You knock on the door, awaking the guard outside.", c.centerText.text);
        Room.Play("z", "z");
        Assert.StartsWith("Oh, this is a Chaac temple", c.centerText.text);
        Room.Play("z");
        Assert.True(c.player.canMove && c.centerText.text == "");
        Room.Play(Room.Sleep);
        Room.Play(Room.Day2(4));
        // On day 2 the door takes three z's to reach the guard's laugh, and after one more z,
        // Answer(3) ends the talk.
        Room.Play("right 300", "z", "z", "z");
        Assert.StartsWith("What?! Ha ha ha ha!", c.centerText.text);
        Room.Play("z", "down", "down", "z");
        Assert.Equal("Well, ok... Tomorrow is the big day, huh? *snore*", c.centerText.text);
        Room.Play("z");
        Assert.True(c.player.canMove && c.centerText.text == "");
    }

    [Fact]
    public void CameraFollow_KeepsOnTheHeroWithThePriestBesideAndNoWayBack()
    {
        Controller c = Room.Open(Room.Day1(3));
        // doFollow is set directly. Right 10 moves the hero from -20 to 0, the camera takes his
        // whole position, the priest moves the same 20, and left 10 leaves him at 0.
        c.camera.doFollow = true;
        float priest = c.priest.transform.position.x;
        Room.Play("right 10");
        Assert.Equal(c.player.transform.position, c.camera.transform.position);
        Assert.Equal((0f, priest + 20), (c.player.transform.position.x, c.priest.transform.position.x));
        Room.Play("left 10");
        Assert.Equal(0f, c.player.transform.position.x);
    }
}
