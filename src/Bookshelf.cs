/*
 * Shows a story split into three chapters, with one reading allowed per in-game day. Interact
 * either shows a refusal, when the shelf was already read on the current day, or opens a
 * two-option prompt and sets hasInteracted. Update then polls every frame. On Z or Space it closes
 * refusals and finished chapters through canQuitText. On the second option it closes everything,
 * and on the first it plays the chapter numbered by timesRead one sentence at a time. The fields
 * part, canContinueText, canQuitText and hasInteracted form a small state machine shared between
 * Update and the TypeWrite callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bookshelf : Interactable
{
    public Controller controller;
    /// <summary>
    /// Index of the next sentence in the current chapter, starting at 1. Each TypeWrite callback
    /// advances it, and the last sentence's callback resets it to 1.
    /// </summary>
    public int part = 1;
    /// <summary>
    /// True from the prompt until the chapter ends or the second option is chosen. It gates all
    /// story handling in Update.
    /// </summary>
    public bool hasInteracted;
    /// <summary>
    /// When true, the next Z or Space press in Update clears the text and lets the player move
    /// again.
    /// </summary>
    public bool canQuitText;
    /// <summary>
    /// Cleared when a sentence starts typing and set again by its callback, so no later sentence
    /// can start until the current one finishes.
    /// </summary>
    public bool canContinueText = true;
    /// <summary>
    /// Counts the distinct days on which the first option was chosen, and so selects chapter 1, 2
    /// or 3.
    /// </summary>
    public int timesRead;
    /// <summary>
    /// Day of the last reading, compared with controller.day to allow one reading per day.
    /// </summary>
    public int dayRead;
    
    public override void Interact()
    {
        controller.player.canMove = false;
        // Example: reading on day 2 sets dayRead to 2, so interacting again on day 2 lands here.
        // On day 3 the wording changes because the last chapter has been read.
        if(dayRead == controller.day)
        {
            if (dayRead == 3)
            {
                controller.centerText.text = "There's nothing else to read.";
            }
            else
            {
                controller.centerText.text = "You don't feel like reading anymore, maybe tomorrow.";
            }          
            // The refusal is set directly rather than typed, so Update can close it on the very
            // next Z or Space press.
            canQuitText = true;
        } else
        {
            controller.centerText.text = "A book catches your eye.";
            controller.SetQuestions(2, "Read a bit", "Not now", null, null);
            hasInteracted = true;

        }
    }

    public void Update()
    {
        if (canQuitText)
        {
            if(Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
            {
                controller.centerText.text = "";
                canQuitText = false;
                controller.player.canMove = true;
            }
        }

        // This block runs every frame after the prompt closes, not just once, because
        // questionSelected keeps its value. The branches below are written to tolerate repeated
        // entry.
        if(hasInteracted && !controller.questioning)
        {
            if(controller.questionSelected == 2)
            {
                controller.centerText.text = "";
                canQuitText = false;
                controller.player.canMove = true;
                hasInteracted = false;
            }

            // First option: play the chapter matching the current timesRead.
            if(controller.questionSelected == 1)
            {
                // Only the first frame of a day's reading passes this check, since dayRead is set
                // at once; later frames of the same reading leave timesRead unchanged. Example:
                // reading on days 1 and 2 gives timesRead 2 on day 2.
                if(dayRead != controller.day)
                {
                    dayRead = controller.day;
                    timesRead ++;
                }

                if(timesRead == 1)
                {
                   
                    // The first sentence starts without a key press. Clearing canContinueText
                    // stops later frames from restarting it while it types.
                    if (part == 1 && canContinueText)
                    {
                        canQuitText = false;
                        canContinueText = false;
                        controller.TypeWrite("After getting the blessing of the Creator Mother, the human to be god started the search for the Thunder Serpent.", controller.centerText,
                            () => {part++; canContinueText = true; });
                    }

                    // Each later sentence needs two things: the previous callback (part advanced
                    // and canContinueText set again) and a fresh Z or Space press.
                    if(part == 2 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("It was the hero's will and objective to stop the Eternal Rain and save humanity.", controller.centerText,
                                () => { part++; canContinueText = true; });
                        }
                            
                    }

                    if(part == 3 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("To do that he had to slay the monster and take his place as the God of Tempest.", controller.centerText,
                                () => { part++; canContinueText = true; });
                        }
                    }

                    if (part == 4 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("Armed only with a shield and the divine crown, the human started the walk towards Mount Chaac.", controller.centerText,
                                () => { part++; canContinueText = true; });
                        }
                    }

                    if (part == 5 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("The climb was treacherous, for the rain that hit the hero's face also hit the earth turning it into mud and making it easy to lose balance.", controller.centerText,
                                () => { part++; canContinueText = true; });
                        }
                    }

                    if (part == 6 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            // Last sentence of the chapter. Its callback resets part for the next
                            // chapter and sets canQuitText so the next key press closes the text.
                            // It also clears hasInteracted, which ends this story handling.
                            controller.TypeWrite("With the whole body covered in brown mud, the human reached the temple on the top of the mountain.", controller.centerText,
                                () => { part = 1; canContinueText = true; canQuitText = true; hasInteracted = false; });
                        }
                    }
                }

                // Same pattern as chapter one, with six sentences.
                if(timesRead == 2)
                {
                    if (part == 1 && canContinueText)
                    {
                        canQuitText = false;
                        canContinueText = false;
                        controller.TypeWrite("The place was silent, the air still and the darkness too deep to see anything.", controller.centerText,
                            () => { part++; canContinueText = true; });
                    }

                    if (part == 2 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("Remembering the blessing that the Creator Mother had given, the human plucked one of the four feathers from the crown and raised it in the air.", controller.centerText,
                                () => { part++; canContinueText = true; });
                        }
                            
                    }

                    if (part == 3 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("A divine light came from it, illuminating bit by bit the gigantic room.", controller.centerText,
                                () => { part++; canContinueText = true; });
                        }
                            
                    }

                    if (part == 4 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("The human could see it now.\nThe Beast was as big as the King's Castle.", controller.centerText,
                                () => { part++; canContinueText = true; });
                        }
                    }

                    if (part == 5 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("When the Serpent realized it could be seen, it did not hesitate to launch a thunderbolt towards the human.", controller.centerText,
                                () => { part++; canContinueText = true; });
                        }
                    }

                    if (part == 6 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("The bolt hit the shield, and set it aflame.", controller.centerText,
                                () => { part = 1; canContinueText = true; hasInteracted = false; canQuitText = true; });
                        }
                    }
                }
                
                // The final chapter has five sentences, so its closing callback comes at part 5.
                if(timesRead == 3)
                {
                   
                    if (part == 1 && canContinueText)
                    {
                        canQuitText = false;
                        canContinueText = false;
                        controller.TypeWrite("After throwing the shield to the side, the human realized that the monster followed the flame with its eyes, hypnotized.", controller.centerText,
                            () => { part++; canContinueText = true; });
                    }

                    if (part == 2 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("It was the time to strike. The human grabbed the serpent's tail and smacked its head against a wall.", controller.centerText,
                                () => { part++; canContinueText = true; });
                        }
                    }

                    if (part == 3 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("The fight was won at that moment. After hitting the creature's head enough times, it stopped moving.", controller.centerText,
                                () => { part++; canContinueText = true; });
                        }
                    }

                    if (part == 4 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("The human, victorious, transformed the body of the serpent into a spear.", controller.centerText,
                                () => { part++; canContinueText = true; });
                        }
                    }

                    if (part == 5 && canContinueText)
                    {
                        if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
                        {
                            canContinueText = false;
                            controller.TypeWrite("Upon returning, everyone celebrated the human's new place as the new God of Tempest.", controller.centerText,
                                () => { part = 1; canContinueText = true; hasInteracted = false; canQuitText = true; });
                        }
                    }
                }
            }
        }
        
        
      
    }
}
