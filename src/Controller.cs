/*
 * Runs a three-day scripted story: each day fades to black, shows the day number, fades back in
 * and plays that day's cutscene coroutine, in which a priest walks in and talks through
 * typewriter-style text and multiple-choice menus. The cutscene coroutines and Update coordinate
 * through the shared stop flag. TypeWrite clears it through a callback when a line finishes, and
 * Update clears it when a menu choice is confirmed, so each wait loop resumes only after the event
 * it is waiting for. The choices set item, companion, robe and hat state that the next day's fade
 * and the Sacrifice ending read. Update also moves the menu highlight and drives timed companion
 * chatter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Controller : MonoBehaviour
{
    //General
    public Image fade;
    /// <summary>
    /// Played again from the start for every typed character; it is fetched in Start, so TypeWrite
    /// must not run before Start.
    /// </summary>
    AudioSource sfxAudioSource;

    //Center Text
    public Text centerText;

    private int numText;
    private int numTalk;

    //Player
    public PlayerMovement player;

    public bool hasProstituteM;
    public bool hasProstituteF;
    /// <summary>
    /// Set on day 1 when the steak is chosen.
    /// </summary>
    public bool hasKnife;
    /// <summary>
    /// Set on day 1 when the chicken skewers are chosen.
    /// </summary>
    public bool hasLockpick;
    public bool hasDisguise;
    /// <summary>
    /// True while the priest robes are worn; StartDayFade takes them off overnight and gives
    /// hasDisguise back.
    /// </summary>
    public bool isDisguised;
    /// <summary>
    /// One of three conditions for the alternate ending in Sacrifice; the other two are a Brown
    /// robe and a hat with three or four feathers.
    /// </summary>
    public bool hasSpear;

    public SpriteRenderer room;
    public Sprite openChestRoom;
    public Sprite outsideRoom;

    public GameObject broom;
    public GameObject knife;
    public GameObject lockpick;
    public GameObject disguise;

    public bool[] isWriting = new bool[8];

    public GameObject prostituteM;
    public GameObject prostituteF;

    public GameObject interactables;

    public GameObject guard;
    public GameObject thunder;
    public Text[] peopleTexts;
    public Follow camera;
    /// <summary>
    /// Feather count of the worn hat, from 1 to 4; it also builds the sprite name, so 3 gives
    /// "Hats03".
    /// </summary>
    public int hatNum;

    /// <summary>
    /// Seconds since the last companion line, or since the companions arrived; Update resets it to
    /// zero whenever a line is spoken.
    /// </summary>
    public float timeElapsed;
    public Text prostituteText;

    //Question
    public Image questionBG;
    public Image questionHighlight;
    public Text question1;
    public Text question2;
    public Text question3;
    public Text question4;
    /// <summary>
    /// While true, Update reads the arrow keys to move the menu highlight and Z or Space to
    /// confirm.
    /// </summary>
    public bool questioning;

    public GameObject priest;

    //Day and Warnings
    public int day = 1;
    /// <summary>
    /// Handshake shared by the coroutines and Update: it is set true before a typed line or a menu,
    /// and cleared by the TypeWrite callback or by confirming a choice; the wait loops spin while
    /// it is true.
    /// </summary>
    public bool stop;
    public string[] peopleTalk =
    {
        "The hero looks amazing!",
        "Good job, hero!",
        "Thank you so much!",
        "Thank you for your sacrifice!",
        "I hope the rain stops after today...",
        "Yes, I hope it works...",
        "Hero...?",
        "By the heavens!",
        "He is dressed like the God of Tempest!",
        "This is amazing...",
        "Was Tierri wrong?",
        "What is happening?"
    };

    /// <summary>
    /// Empty when no robe is chosen; otherwise "Pink", "Brown", "Red" or "Blue", which Sacrifice
    /// compares as text.
    /// </summary>
    public string robeColor = string.Empty;
    /// <summary>
    /// Indices 0 and 1 speak to a single companion, 2 and 3 speak to two, and 4 to 7 fit either
    /// case; the picking loop in Update relies on this layout.
    /// </summary>
    public string[] prostituteTalk =
    {
        "Come on, hero... Come join me!",
        "Come to bed. I'll make you feel good.",
        "Come on, hero... Come join us!",
        "Come to bed. We'll make you feel good.",
        "Thank you for choosing me...",
        "I look forward to see you tomorrow, hero...",
        "Nobody will belive I was here!",
        "To be with the hero before the journey..."
    };

    //Dialogue
    public int questionQty = 2;
    /// <summary>
    /// One-based index of the highlighted option; sequences read it after the menu closes to branch
    /// on the choice.
    /// </summary>
    public int questionSelected = 1;

    /// <summary>
    /// Lets the quick first companion line, after 11 seconds, happen only once; nothing in this
    /// class sets it back.
    /// </summary>
    bool firstTime = true;

    public void Start()
    {
        sfxAudioSource = GetComponent<AudioSource>();
        // Day 1 starts as soon as the scene loads.
        StartDay(1);
    }

    public void StartDay(int i)
    {
        StartCoroutine(StartDayFade(i));
    }

    /// <summary>
    /// Fades to black at 0.04 alpha per frame, about 25 frames, and resets the overnight state. It
    /// then shows "Day N" for 1.5 s, fades back in and starts the cutscene for day 1, 2 or 3; any
    /// other number gets no cutscene.
    /// </summary>
    IEnumerator StartDayFade(int i)
    {
        player.canMove = false;
        // Color is a struct copy, so the alpha is changed on this local and written back to the
        // image each frame.
        Color color = fade.color;
        while(fade.color.a < 1)
        {
            color.a += 0.04f;
            fade.color = color;
            yield return null;
        }

        // Puts the player's scale back to one at the start of each new day.
        player.gameObject.transform.localScale = Vector3.one;

        if (isDisguised)
        {
            isDisguised = false;
            hasDisguise = true;
            disguise.SetActive(true);
            robeColor = string.Empty;
            stop = true;
            // The lambda clears stop once the line has finished typing, so the loop below can then
            // wait for a key.
            TypeWrite("You took off the priest robes before sleeping.", centerText, () => { stop = false; });
            // Read as (no Space and no Z this frame) or stop: the loop ends only on a fresh key
            // press after typing has finished, so a press while the line is still typing is
            // ignored.
            while(!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
            {
                yield return null;
            }
        }

        // Companions last one day: both flags, both objects and any leftover chatter are cleared
        // before the next day shows, which also stops the chatter timer in Update.
        if (hasProstituteF)
        {
            prostituteText.text = string.Empty;
            hasProstituteF = false;
            prostituteF.SetActive(false);
        }
        if (hasProstituteM)
        {
            prostituteText.text = string.Empty;
            hasProstituteM = false;
            prostituteM.SetActive(false);
        }

        yield return new WaitForSeconds(0.3f);

        centerText.text = "Day " + i;

        yield return new WaitForSeconds(1.5f);
        centerText.text = string.Empty;
        yield return new WaitForSeconds(0.2f);
        while (fade.color.a > 0)
        {
            color.a -= 0.04f;
            fade.color = color;
            yield return null;
        }


        // Cutscenes start only after the fade-in is complete, and the player is still frozen from
        // the start of this coroutine.
        if (i == 1)
        {
            StartCoroutine(Sequence1());
        }
        else if (i == 2)
        {
            StartCoroutine(Sequence2());
        }
        else if (i == 3)
        {
            StartCoroutine(Sequence3());
        }

        yield return null;
    }

    public void Update()
    {
        if (questioning)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                // Wraps around: with four options, pressing Up on option 1 gives 0, which becomes
                // 4.
                questionSelected--;
                if (questionSelected < 1)
                {
                    questionSelected = questionQty;
                }
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                questionSelected++;
                if (questionSelected > questionQty)
                {
                    questionSelected = 1;
                }
            }

            // Each option sits 20 units below the one before, starting at -80, so option 3 puts
            // the highlight at y = -120.
            questionHighlight.GetComponent<RectTransform>().localPosition = new Vector2(0, -80 - (20 * (questionSelected - 1)));

            // Confirming hides the whole menu and clears stop, which releases the sequence waiting
            // after SetQuestions; questionSelected keeps the choice for that sequence to read.
            if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
            {
                questioning = false;
                stop = false;
                questionBG.enabled = false;
                questionHighlight.enabled = false;
                question1.enabled = false;
                question2.enabled = false;
                question3.enabled = false;
                question4.enabled = false;
                player.canInteract = false;
            }

        }

        // Companion chatter runs only while at least one companion is present.
        if (hasProstituteF || hasProstituteM)
        {
            timeElapsed += Time.deltaTime;
            // The first line comes after 11 s, only once, and the timer then starts again from
            // zero.
            if (timeElapsed > 11f && firstTime)
            {
                firstTime = false;
                timeElapsed = 0;
                int rand = 0;
                // Re-rolls until the line fits the number of companions; the loop always ends
                // because indices 4 to 7 are accepted in every case.
                while (true)
                {
                    rand = Random.Range(0, prostituteTalk.Length);
                    if ((rand == 0 || rand == 1) && hasProstituteF && hasProstituteM)
                    {
                        continue;
                    }
                    if ((rand == 2 || rand == 3) && hasProstituteF != hasProstituteM)
                    {
                        continue;
                    }
                    break;
                }
                TypeWrite(prostituteTalk[rand], prostituteText);

            }
            // The 40 to 50 s threshold is drawn anew each frame, so the line fires on the first
            // frame whose draw falls below the elapsed time, at some point from 40 s on.
            if (timeElapsed > Random.Range(40f, 50f))
            {
                timeElapsed = 0;
                int rand = 0;
                while (true)
                {
                    rand = Random.Range(0, prostituteTalk.Length);
                    if ((rand == 0 || rand == 1) && hasProstituteF && hasProstituteM)
                    {
                        continue;
                    }
                    if ((rand == 2 || rand == 3) && hasProstituteF != hasProstituteM)
                    {
                        continue;
                    }
                    break;
                }
                TypeWrite(prostituteTalk[rand], prostituteText);

            }
            // A line is cleared 10 s after the timer was reset: a line spoken at reset is gone at
            // 10 s, well before the next one can start at 40 s.
            if(timeElapsed > 10 && prostituteText.text != string.Empty)
            {
                prostituteText.text = string.Empty;
            }
        }

    }

    /// <summary>
    /// Day 1: the priest walks in and offers a four-dish menu, and the dish decides the item:
    /// skewers give the lockpick, steak gives the knife, and the other two give nothing.
    /// </summary>
    IEnumerator Sequence1()
    {
        player.canMove = false;

        // Saved so the priest can be put back off-screen, ready for the next day's entrance.
        Vector3 initialPos = priest.transform.position;
        priest.SetActive(true);

        float timeEllapsed = 0;
        // Walks the priest left at 1.5 units per second for about two seconds, asking for the walk
        // clip every frame.
        while (timeEllapsed < 2)
        {
            priest.GetComponent<tk2dSpriteAnimator>().Play("WalkPriest");
            priest.GetComponent<MovementController>().Move(new Vector2(-1.5f, 0));
            yield return null;
            timeEllapsed += Time.deltaTime;
        }
        priest.GetComponent<tk2dSpriteAnimator>().Play("IdlePriest");
        // Set before the pause so the first wait loop below cannot pass until the typed line calls
        // back.
        stop = true;
        yield return new WaitForSeconds(1.4f);

        TypeWrite("Welcome, I am priest Tierri.\nI hope your accomodations are good enough for someone as great as yourself!", centerText, () => { stop = false; });
        while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
        {
            yield return null;
        }


        stop = true;

        TypeWrite("The stars have spoken, and revealed that you are the Serpent's Chosen One!", centerText, () => { stop = false; });
        while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
        {
            yield return null;
        }

        stop = true;

        TypeWrite("The Hero who will appease the gods and save us from this great plague!", centerText, () => { stop = false; });
        while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
        {
            yield return null;
        }


        stop = true;

        // The 0.5 s wait delays the callback after typing ends; the loop below needs no key press,
        // so the menu opens by itself once the prompt is fully shown.
        TypeWrite("But enough of that...\nYou must be hungry...\nName your dish, my child, and I'll provide it to you.", centerText, () => { stop = false; }, 0.5f);
        while (stop)
        {
            yield return null;
        }

        stop = true;
        SetQuestions(4, "Chicken Skewers", "Steak", "Ratatouille", "Pasta");

        // Released by Update when the player confirms a dish.
        while (stop)
        {
            yield return null;
        }

        stop = true;

        if (questionSelected == 1)
        {
            TypeWrite("A great choice, my child! I will provide the skewers immediately!", centerText, () => { stop = false; });
        }
        if (questionSelected == 2)
        {
            TypeWrite("Very well.\nStraight from the pastures of our great temple!\nI'll find you some dinnerware and be right back.", centerText, () => { stop = false; });
        }
        if (questionSelected == 3)
        {
            TypeWrite("Good choice!\nThe last of our vegetables, only the best for the hero!", centerText, () => { stop = false; });
        }
        if (questionSelected == 4)
        {
            TypeWrite("This is will be the meal of your life, I assure you! I made it myself!", centerText, () => { stop = false; });
        }
        while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
        {
            yield return null;
        }

        stop = true;

        TypeWrite(" Now, I'll leave you to it.\nBut do not worry, I'll be back tomorrow to check on you again.", centerText, () => { stop = false; });
        while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
        {
            yield return null;
        }
        stop = true;
        TypeWrite("In the meantime, you can ask the guard for anything you may need.\nTry to rest, hero, for your journey will begin the day after tomorrow.", centerText, () => { stop = false; });
        while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1f);

        centerText.text = string.Empty;

        Color color = fade.color;
        // This fade moves 0.07 per frame, about 15 frames, which is faster than the day fade.
        while (fade.color.a < 1)
        {
            color.a += 0.07f;
            fade.color = color;
            yield return null;
        }

        // The priest is moved back and hidden while the screen is black, so the reset is never
        // seen.
        priest.transform.position = initialPos;
        priest.SetActive(false);

        yield return new WaitForSeconds(0.8f);

        stop = true;
        if (questionSelected == 1)
        {
            TypeWrite("The chicken was a little dry, but tasted great regardless.\nYou held onto the skewers, they could prove useful.", centerText, () => { stop = false; });
            hasLockpick = true;
            lockpick.SetActive(true);
        }
        if (questionSelected == 2)
        {
            TypeWrite("The steak was good but kind of rubbery, and you're not really sure what kind of meat it was.\nYou kept the knife for yourself.", centerText, () => { stop = false; });
            hasKnife = true;
            knife.SetActive(true);
        }
        if (questionSelected == 3)
        {
            TypeWrite("You feel great to have a light meal, but the vegetables were a little burnt.", centerText, () => { stop = false; });
        }
        if (questionSelected == 4)
        {
            TypeWrite("He wasn't kidding. This is the best thing you have ever eaten in your life.\nTears roll from your eyes as you realize the meal is over.", centerText, () => { stop = false; });
        }
        while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
        {
            yield return null;
        }

        centerText.text = string.Empty;

        while (fade.color.a > 0)
        {
            color.a -= 0.07f;
            fade.color = color;
            yield return null;
        }

        // Movement comes back only after the whole cutscene, including the fade back in.
        player.canMove = true;

        yield return null;
    }

    /// <summary>
    /// Day 2: the priest offers companions, and the choice sets hasProstituteM, hasProstituteF,
    /// both or neither; the chosen companion objects appear while the screen is black.
    /// </summary>
    IEnumerator Sequence2()
    {
        player.canMove = false;

        Vector3 initialPos = priest.transform.position;
        priest.SetActive(true);

        float timeEllapsed = 0;
        while (timeEllapsed < 2)
        {
            priest.GetComponent<tk2dSpriteAnimator>().Play("WalkPriest");
            priest.GetComponent<MovementController>().Move(new Vector2(-1.5f, 0));
            yield return null;
            timeEllapsed += Time.deltaTime;
        }
        priest.GetComponent<tk2dSpriteAnimator>().Play("IdlePriest");
        stop = true;
        yield return new WaitForSeconds(1.4f);

        TypeWrite("Good morning, my child!\nI trust you slept well?\nToday I bring you some offerings!\nThese two wonderful people volunteered to satisfy the hero.", centerText, () => { stop = false; });
        while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
        {
            yield return null;
        }
        stop = true;

        TypeWrite("After all, it is only fair, since you are the great one, who will rid us from the Eternal Rain.\nSo choose, hero... Him, or her?", centerText, () => { stop = false; }, 0.5f);
        // As with the day 1 dish prompt, this wait ends 0.5 s after typing without a key press,
        // and then the menu opens.
        while (stop)
        {
            yield return null;
        }
        stop = true;
        SetQuestions(4, "Him", "Her", "Both", "None");

        while (stop)
        {
            yield return null;
        }

        stop = true;

        if (questionSelected == 1)
        {
            TypeWrite("Excelent! Come on, my son! The hero chose you!", centerText, () => { stop = false; });
            // Only the flag is set here; the companion object appears later, while the screen is
            // black.
            hasProstituteM = true;
        }
        if (questionSelected == 2)
        {
            TypeWrite("Great! Go, girl. This honor is yours!", centerText, () => { stop = false; });
            hasProstituteF = true;
        }
        if (questionSelected == 3)
        {
            TypeWrite("Ha ha ha! The hero never ceases to surprise! Very well! The honor is for both of you!", centerText, () => { stop = false; });
            hasProstituteF = true;
            hasProstituteM = true;
        }
        if (questionSelected == 4)
        {
            TypeWrite("W-Well, are you sure? I mean... Alright.\nIf the hero means to medidate by himself before the journey, I understand.", centerText, () => { stop = false; });
        }

        while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
        {
            yield return null;
        }
        stop = true;

        if (hasProstituteF || hasProstituteM)
        {
            TypeWrite("I hope you enjoy yourself today, my child! Our savior deserves this and much more!", centerText, () => { stop = false; });
        }
        else
        {
            TypeWrite("Tomorrow I will be back to help you prepare for your journey! Again, anything you need, the guard will be at the door.", centerText, () => { stop = false; });
        }
        while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.8f);

        centerText.text = string.Empty;

        Color color = fade.color;
        while (fade.color.a < 1)
        {
            color.a += 0.09f;
            fade.color = color;
            yield return null;
        }

        // Once these flags are set, Update starts counting toward companion chatter.
        if (hasProstituteM)
        {
            prostituteM.SetActive(true);
        }
        if (hasProstituteF)
        {
            prostituteF.SetActive(true);
        }
        priest.SetActive(false);
        priest.transform.position = initialPos;

        yield return new WaitForSeconds(0.8f);

        while (fade.color.a > 0)
        {
            color.a -= 0.09f;
            fade.color = color;
            yield return null;
        }


        player.canMove = true;

    }

    /// <summary>
    /// Day 3: the priest offers to dress the player. Accepting puts on a blue robe and a
    /// one-feather hat and goes straight to Sacrifice. Declining hides the priest, lets the player
    /// pick a robe color and a feather count, and gives back control without starting Sacrifice
    /// here.
    /// </summary>
    IEnumerator Sequence3()
    {
        player.canMove = false;
        priest.SetActive(true);
        float timeEllapsed = 0;
        while (timeEllapsed < 2)
        {
            priest.GetComponent<tk2dSpriteAnimator>().Play("WalkPriest");
            priest.GetComponent<MovementController>().Move(new Vector2(-1.5f, 0));
            yield return null;
            timeEllapsed += Time.deltaTime;
        }
        priest.GetComponent<tk2dSpriteAnimator>().Play("IdlePriest");
        stop = true;
        yield return new WaitForSeconds(1f);

        TypeWrite("Hello my child! Today is the big day!\nAre you excited?\nWell, you should be!", centerText, () => { stop = false; });
        while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
        {
            yield return null;
        }
        stop = true;

        TypeWrite("Everyone is already outside, waiting for your presence.\nTo bid you farewell, before you finally leave for your journey.", centerText, () => { stop = false; });
        while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
        {
            yield return null;
        }
        stop = true;

        TypeWrite("We are all so grateful that you'll be going today.Do you want help preparing?\nI've done this many times, so I can assist you in that.", centerText, () => { stop = false; });
        while (stop)
        {
            yield return null;
        }
        stop = true;

        // Two options: the menu box shrinks, and only question1 and question2 get new text.
        SetQuestions(2, "Yes, help me.", "No, I'm ok");



        while (stop)
        {
            yield return null;
        }

        stop = true;
        // One copy of the fade color serves the fade-out and fade-in loops of both branches.
        Color color = fade.color;
        if (questionSelected == 1)
        {
            TypeWrite("Very well!\nLet me get you the right clothes...", centerText, () => { stop = false; });
            while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
            {
                yield return null;
            }

            while (fade.color.a < 1)
            {
                color.a += 0.09f;
                fade.color = color;
                yield return null;
            }

            TypeWrite("Adjusting here and there...\nAlright...\nOk, you look great now!", centerText, () => { stop = false; });
            while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
            {
                yield return null;
            }


            // The outfit here is fixed with a Blue robe, so the alternate-ending check in
            // Sacrifice can never pass on this path.
            robeColor = "Blue";
            hatNum = 1;
            // The player's first child carries the hat sprite; it is shown and set to "Hats01".
            player.transform.GetChild(0).gameObject.SetActive(true);
            player.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("Hats0" + hatNum);

            while (fade.color.a > 0)
            {
                color.a -= 0.09f;
                fade.color = color;
                yield return null;
            }

            stop = true;

            TypeWrite("Let us go...", centerText, () => { stop = false; });
            while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
            {
                yield return null;
            }

            centerText.text = string.Empty;

            StartCoroutine(Sacrifice());

        }
        if (questionSelected == 2)
        {
            stop = true;
            TypeWrite("Are you sure? Alright. I'll be waiting outside. Let me know when you're done.", centerText, () => { stop = false; });
            while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
            {
                yield return null;
            }

            while (fade.color.a < 1)
            {
                color.a += 0.1f;
                fade.color = color;
                yield return null;
            }

            // The priest is hidden while the screen is black, before the costume choices begin.
            priest.SetActive(false);

            stop = true;
            TypeWrite("The priest leaves you with a number of costumes, leaving it up to you how you'll dress for your journey.", centerText, () => { stop = false; });
            while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
            {
                yield return null;
            }

            stop = true;
            TypeWrite("There are several colors of robes to choose from.", centerText, () => { stop = false; });
            while (stop)
            {
                yield return null;
            }

            stop = true;
            SetQuestions(4, "Pink Robe", "Brown Robe", "Red Robe", "Blue Robe");
            while (stop)
            {
                yield return null;
            }
            // Maps options 1 to 4 onto the robe names that Sacrifice compares against.
            if (questionSelected == 1)
            {
                robeColor = "Pink";
            }
            if (questionSelected == 2)
            {
                robeColor = "Brown";
            }
            if (questionSelected == 3)
            {
                robeColor = "Red";
            }
            if (questionSelected == 4)
            {
                robeColor = "Blue";
            }

            stop = true;
            TypeWrite("There are also some feather crowns with different numbers of feathers.", centerText, () => { stop = false; });
            while (stop)
            {
                yield return null;
            }

            stop = true;
            SetQuestions(4, "One Feather", "Two Feathers", "Three Feathers", "Four Feathers");
            while (stop)
            {
                yield return null;
            }

            centerText.text = string.Empty;

            // The feather option number becomes hatNum directly, so option 4 shows "Hats04".
            hatNum = questionSelected;
            player.transform.GetChild(0).gameObject.SetActive(true);
            player.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("Hats0" + hatNum);

            while (fade.color.a > 0)
            {
                color.a -= 0.1f;
                fade.color = color;
                yield return null;
            }

            player.canMove = true;
        }
    }

    /// <summary>
    /// Fades to black and stays black, then plays one of two endings. The alternate ending needs
    /// hasSpear, a Brown robe and a hat with three or four feathers; every other combination gets
    /// the sacrifice ending.
    /// </summary>
    public IEnumerator Sacrifice()
    {
        Color color = fade.color;
        while (fade.color.a < 1)
        {
            color.a += 0.04f;
            fade.color = color;
            yield return null;
        }
        if (hasSpear && robeColor == "Brown" && (hatNum == 3 || hatNum == 4))
        {
            stop = true;
            TypeWrite("You walked outside, wearing clothing similar to the God of Tempest, with your own mock Thunder Spear in hand. While walking up the stairs, the priest preached: 'Come! Come! For the Hero...?' He interrupted himself 'W-Why are you dressed like this? And what is this you are carrying? Y-you should have let me help you prepare... This is unprecedented... I- what are you doing?'", centerText, () => { stop = false; });
            while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
            {
                yield return null;
            }

            stop = true;
            TypeWrite("At this moment a bolt of lightning hit the tip of the spear, leaving the ground around you on fire, but not hurting you.\n'For the heavens! I had no idea! I was wrong! This isn't the hero! Is the God of Tempest! All hail the God of Tempest! For he is come to live among us!'", centerText, () => { stop = false; });
            while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop)
            {
                yield return null;
            }

            stop = true;
            // No callback is passed, so stop stays true and the loop below holds the coroutine on
            // this final text.
            TypeWrite("After this event, nobody questioned that he was indeed the God of Tempest's avatar on earth.\nThis led to a life of comfort and luxury... At least for a while. The Eternal Rain did not stop and eventually this led to a slow death of that world.\nAnd at the end, only you knew that it was your own selfishness that doomed humanity.", centerText, null);
            while (stop)
            {
                yield return null;
            }
        }
        else
        {
            stop = true;
            TypeWrite("You walked through your people, everyone cheering for you. You walked up the stairs, towards the abyss. The priest preached: 'Come! Come! For the hero is here! We are all reunited to bid farewell to our savior! And on the last steps, let us hope that the hero finds comfort knowing we are here, that we are thankful, and that we will never forget this ultimate sacrifice! Now go, Hero. May you find your way in your final journey.'\nKnowing your fate, you walked of, and sacrificed yourself for the greater good.", centerText, () => { stop = false; });
            while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z)  || stop)
            {
                yield return null;
            }

            stop = true;
            // As in the other ending, there is no callback, so the final text stays and the
            // coroutine does not move on.
            TypeWrite("The hero did his duty, and went on his last journey, granting hope for humanity and appeasing the God of Tempest.\nIn a few days the rain finally stopped, and a few weeks after, the crops started growing again.\nThere was no more hunger, no more doom and no more rain.", centerText, null);
            while (stop)
            {
                yield return null;
            }
        }


        yield return null;
    }

    /// <summary>
    /// Opens a menu of one to four options sized to qNum, resets the highlight to option 1 and sets
    /// stop, so the caller's wait loop holds until Update confirms a choice.
    /// </summary>
    public void SetQuestions(int qNum, string q1, string q2 = null, string q3 = null, string q4 = null)
    {
        player.canMove = false;
        questionSelected = 1;
        questionQty = qNum;
        // The height grows 20 per extra option: qNum 2 gives 50 and qNum 4 gives 90.
        questionBG.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 30 + (20 * (qNum - 1)));
        // The box drops 10 for each option beyond two: qNum 2 sits at y = -90 and qNum 4 at y =
        // -110, which keeps it lined up with the highlight positions in Update.
        questionBG.GetComponent<RectTransform>().localPosition = new Vector2(0, -90 - (10 * (qNum - 2)));
        questionBG.enabled = true;
        questionHighlight.enabled = true;
        question1.enabled = true;
        question1.text = q1;

        // Options passed as null are left untouched; the confirm step in Update disables all four
        // texts, so they stay hidden from the previous menu.
        if(q2 != null)
        {
            question2.enabled = true;
            question2.text = q2;
        }
        if(q3 != null)
        {
            question3.enabled = true;
            question3.text = q3;
        }
        if (q4 != null)
        {
            question4.enabled = true;
            question4.text = q4;
        }

        questioning = true;
        stop = true;
    }

    public delegate void TypeWriteCallback();
    /// <summary>
    /// Starts typing txt into target one character at a time, and runs the callback after typing
    /// plus wait seconds. It returns at once, so callers wait on stop instead.
    /// </summary>
    public void TypeWrite(string txt, Text target, TypeWriteCallback callback = null, float wait = 0)
    {
        StartCoroutine(TypeWriteCoroutine(txt, target, callback, wait));
    }
    
    private IEnumerator TypeWriteCoroutine(string txt, Text target, TypeWriteCallback callback, float wait)
    {
        // Clears the target first, so a new line replaces the old one instead of being added to
        // it.
        target.text = string.Empty;

        int charCounter = 0;

        while (charCounter < txt.Length)
        {
            // Only a literal backslash followed by n takes this branch, which adds a line break
            // and a 2 s pause; strings written with the C# \n escape already hold a newline
            // character, which is typed like any other.
            if (txt[charCounter] == '\\' && txt[charCounter + 1] == 'n')
            {
                charCounter +=2;
                target.text += '\n';
                yield return new WaitForSeconds(2f);
            }
            
            target.text += txt[charCounter];
            // Restarting the clip for each character gives one blip per letter.
            sfxAudioSource.Stop();
            sfxAudioSource.Play();
            // Spaces take 0.01 s and other characters 0.02 s, so "Hi there" types in about 0.15 s:
            // seven letters at 0.02 s and one space at 0.01 s.
            if (txt[charCounter] == ' ')
            {
                yield return new WaitForSeconds(0.01f);
            }
            else
            {
                yield return new WaitForSeconds(0.02f);
            }
            charCounter++;
            
        }
        yield return new WaitForSeconds(wait);
        if (callback != null)
        {
            callback();
        }
    }
}
