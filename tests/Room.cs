using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the start's room through the stand-in's step runner, as the program does, and the steps the tests share.
static class Room
{
    public static Controller Open(params string[] steps)
    {
        Controller controller = Program.BuildRoom();
        Play(steps);
        return controller;
    }

    // Plays the steps, and returns the screens printed meanwhile.
    public static string Play(params string[] steps)
    {
        StringWriter screens = new StringWriter();
        // Each step is one line of the runner's input.
        Engine.Play(new StringReader(string.Join("\n", steps)), screens);
        return screens.ToString();
    }

    /// <summary>
    /// Answer(1) is only "z", and Answer(3) is "down", "down", "z". An option below 1 makes a
    /// negative count, which Enumerable.Repeat rejects with an exception.
    /// </summary>
    public static string[] Answer(int option) => Enumerable.Repeat("down", option - 1).Append("z").ToArray();

    // From the opening to the hero's free walk after the meal.
    public static string[] Day1(int dish) => new[] { "z", "z", "z" }.Concat(Answer(dish)).Concat(new[] { "z", "z", "z", "z" }).ToArray();

    // To the bed and asleep, on to the next day's first line.
    public static readonly string[] Sleep = { "left 300", "z", "z" };

    /// <summary>
    /// Offering 4 brings no one, as Day3 uses it.
    /// </summary>
    public static string[] Day2(int offering) => new[] { "z" }.Concat(Answer(offering)).Concat(new[] { "z", "z" }).ToArray();

    // A new room played to day 3's first line, with a dish on day 1 and no one on day 2.
    public static Controller Day3(int dish)
    {
        Controller controller = Open(Day1(dish));
        Play(Sleep);
        Play(Day2(4));
        Play(Sleep);
        return controller;
    }

    // Day 3's opening, "No, I'm ok", and the robe and the feathers.
    public static string[] DressYourself(int robe, int feathers) => new[] { "z", "z" }.Concat(Answer(2)).Concat(new[] { "z", "z" }).Concat(Answer(robe)).Concat(Answer(feathers)).ToArray();

    // The steps that walk the hero to a piece of furniture under interactables: 0 bed, 1 bookshelf, 2 nightstand, 3 chest.
    public static string To(Controller controller, int piece)
    {
        // A flat walk step moves the hero 2 units, so the distance is halved. For example, -45
        // gives -22.5, which rounds to even as -22, so the steps are "left 22".
        float distance = controller.interactables.transform.GetChild(piece).position.x - controller.player.transform.position.x;
        return (distance < 0 ? "left " : "right ") + Mathf.Abs(Mathf.Round(distance / 2));
    }
}
