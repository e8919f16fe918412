/*
 * Builds the game's room in code, with objects, colliders, UI elements and sprites, and links each
 * one into the Controller's fields. Main then hands over to the engine loop, which reads steps
 * from standard input and writes text screens to standard output. BuildRoom has to run first
 * because it starts from Engine.NewScene, and each new GameObject registers itself in the scene's
 * lists. Each small helper makes one object at a position and adds what it needs. Solid and
 * Furniture also put the colliders on their layers.
 */
using UnityEngine;
using UnityEngine.UI;

// The start: builds in code the room that the Unity scene held, with the game's own scripts, and plays it through
// the stand-in for Unity (stubs/), one step a line from standard input, a text screen out.
public static class Program
{
    /// <summary>
    /// The ground's top edge: walkers, furniture and animated figures stand with their feet at this
    /// y, and the floor solid reaches from here down to Floor - 20.
    /// </summary>
    const float Floor = -64;

    public static void Main()
    {
        BuildRoom();
        Engine.Play(System.Console.In, System.Console.Out);
    }

    // Creation order is update order: the Controller first, then the player, then the furniture.
    public static Controller BuildRoom()
    {
        // Must come before any new GameObject, because it replaces the lists that objects and
        // behaviours add themselves to.
        Engine.NewScene();
        Controller controller = new GameObject("Controller").AddComponent<Controller>();
        controller.gameObject.AddComponent<AudioSource>();

        controller.fade = UI<Image>("Fade", 0, true);
        // The fade starts enabled but fully transparent, and an Image with alpha 0 is left off the
        // text screen until its alpha is raised.
        Color clear = Color.black;
        clear.a = 0;
        controller.fade.color = clear;
        controller.centerText = UI<Text>("CenterText", 0, true);
        controller.prostituteText = UI<Text>("ProstituteText", 60, true);
        // The question box and its four lines start disabled, stacked 20 units apart from y = -80
        // down. The highlight starts at the height of the first line.
        controller.questionBG = UI<Image>("QuestionBG", -90, false);
        controller.questionHighlight = UI<Image>("QuestionHighlight", -80, false);
        controller.question1 = UI<Text>("Question1", -80, false);
        controller.question2 = UI<Text>("Question2", -100, false);
        controller.question3 = UI<Text>("Question3", -120, false);
        controller.question4 = UI<Text>("Question4", -140, false);

        controller.room = Art("Room", 0, 0, true).GetComponent<SpriteRenderer>();
        // These sprites sit on no renderer; they are only held by the Controller, and a renderer
        // given one prints its name.
        controller.openChestRoom = new Sprite { name = "OpenChestRoom" };
        controller.outsideRoom = new Sprite { name = "OutsideRoom" };
        controller.broom = Art("Broom", 200, Floor, true);
        // Knife, lockpick and disguise share one hidden spot, 16 above the floor at the
        // nightstand's x of -55.
        controller.knife = Art("Knife", -55, Floor + 16, false);
        controller.lockpick = Art("Lockpick", -55, Floor + 16, false);
        controller.disguise = Art("Disguise", -55, Floor + 16, false);

        GameObject player = Walker("Player", -20);
        controller.player = player.AddComponent<PlayerMovement>();
        controller.player.controller = controller;
        // At the player's x and 30 up, the top of the player's 30-high box. SetParent keeps this
        // world spot, so the hat then moves with the player.
        GameObject hat = Thing("Hat", -20, Floor + 30);
        hat.AddComponent<tk2dSprite>();
        hat.transform.SetParent(player.transform);
        hat.SetActive(false);

        controller.priest = Walker("Priest", 250);
        controller.priest.SetActive(false);
        controller.prostituteM = Animated("ProstituteM", 130, "ProstituteM");
        controller.prostituteF = Animated("ProstituteF", 160, "ProstituteF");
        // The guard is set to play its sleeping clip while still hidden.
        controller.guard = Animated("Guard", -140, "SoldierAsleep");
        controller.camera = Thing("Camera", 0, 0).AddComponent<Follow>();
        controller.camera.player = player.transform;

        // For example, left -240 and right 300 give a box centred at x = 30, 540 wide, reaching
        // from -84 to -64.
        Solid("Floor", -240, 300, Floor - 20, Floor);
        Solid("LeftWall", -240, -190, Floor, 100);
        // A ledge only 1 unit high, from x = 0 to 40.
        Solid("Step", 0, 40, Floor, Floor + 1);
        Solid("RightWall", 280, 300, Floor, 100);

        controller.interactables = Thing("Interactables", 0, 0);
        Transform inside = controller.interactables.transform;
        Furniture<Bed>("Bed", -170, 40, 20, inside).controller = controller;
        Furniture<Bookshelf>("Bookshelf", -105, 30, 60, inside).controller = controller;
        Furniture<Desk>("Nightstand", -55, 20, 16, inside).controller = controller;
        Furniture<Chest>("Chest", 95, 30, 16, inside).controller = controller;
        // The door gets a null parent, so it stays at the root, outside Interactables, though it
        // is still on layer 9.
        Furniture<Door>("Door", 265, 30, 50, null).controller = controller;
        return controller;
    }

    static GameObject Thing(string name, float x, float y)
    {
        GameObject thing = new GameObject(name);
        thing.transform.position = new Vector3(x, y, 0);
        return thing;
    }

    static T UI<T>(string name, float y, bool enabled) where T : Behaviour, new()
    {
        GameObject ui = new GameObject(name);
        // Adding a RectTransform replaces the Transform the constructor added, so the position
        // lands on the object's only transform.
        ui.AddComponent<RectTransform>().localPosition = new Vector3(0, y, 0);
        T shown = ui.AddComponent<T>();
        shown.enabled = enabled;
        return shown;
    }

    static GameObject Art(string name, float x, float y, bool active)
    {
        GameObject art = Thing(name, x, y);
        // The sprite takes the object's name, which is what the screen prints for it.
        art.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        art.SetActive(active);
        return art;
    }

    static GameObject Animated(string name, float x, string clip)
    {
        GameObject animated = Thing(name, x, Floor);
        animated.AddComponent<tk2dSpriteAnimator>().Play(clip);
        animated.SetActive(false);
        return animated;
    }

    // A box standing on the object's position, as wide and high as given.
    static void Box(GameObject o, float width, float height)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // Raising the centre by half the height puts the box's bottom at the object's y. For
        // example, a 30-high walker at y = -64 spans -64 to -34.
        box.offset = new Vector2(0, height / 2);
    }

    static GameObject Walker(string name, float x)
    {
        GameObject walker = Thing(name, x, Floor);
        Box(walker, 12, 30);
        walker.AddComponent<MovementController>();
        walker.AddComponent<tk2dSpriteAnimator>();
        return walker;
    }

    // Floor and walls: layer 8, MovementController's tilesMask.
    static void Solid(string name, float left, float right, float bottom, float top)
    {
        // The y is the bottom edge, and Box then stacks the full height upward from it.
        GameObject solid = Thing(name, (left + right) / 2, bottom);
        Box(solid, right - left, top - bottom);
        solid.layer = 8;
    }

    // Furniture: layer 9, what PlayerMovement interacts with.
    static T Furniture<T>(string name, float x, float width, float height, Transform parent) where T : Interactable, new()
    {
        GameObject furniture = Thing(name, x, Floor);
        Box(furniture, width, height);
        furniture.layer = 9;
        // Null converts to false, so an object without a parent stays at the root.
        if (parent)
        {
            furniture.transform.SetParent(parent);
        }
        return furniture.AddComponent<T>();
    }
}
