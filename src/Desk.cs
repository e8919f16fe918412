/*
 * Handles the nightstand by freezing the player and running a coroutine. With no knife, lockpick
 * or disguise held, it shows an empty-drawer message. Otherwise it checks knife, lockpick and
 * disguise in that order, each with its own if, so holding several plays their interactions one
 * after another. From day 3 the knife offers a choice that sets hasSpear and removes the knife and
 * broom. The disguise offers a choice that fades the screen, puts the player in priest robes and
 * uses up the item.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Desk : Interactable
{
    public Controller controller;
    private bool stop;

    public override void Interact()
    {
        controller.player.canMove = false;
        StartCoroutine(CInteract());
    }

    IEnumerator CInteract()
    {
        if(!controller.hasDisguise && !controller.hasKnife && !controller.hasLockpick)
        {
            stop = true;
            controller.TypeWrite("A nightstand.\nIts drawer's full of nothing.", controller.centerText,
                () => { stop = false; });

            while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop) { yield return null; }

            controller.centerText.text = "";
            controller.player.canMove = true;
        } else
        {
            if (controller.hasKnife)
            {
                stop = true;
                controller.TypeWrite("The knife sits on the nightstand.", controller.centerText,
                    () => { stop = false; });

                if (controller.day < 3)
                {
                    // Before day 3 the knife only shows a message. The wait ends on Z or Space
                    // once typing has finished.
                    while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop) { yield return null; }

                    controller.centerText.text = "";
                    controller.player.canMove = true;
                }
                else
                {
                    // Waits for the typed line to finish before the prompt opens.
                    while (stop) { yield return null; }
                    stop = true;

                    controller.SetQuestions(2, "Make mock thunder spear", "Leave it be", null, null);

                    while (controller.questioning) { yield return null; }

                    controller.centerText.text = "";

                    // The first option turns the knife into the spear. It hides the knife and
                    // broom objects and clears hasKnife, so later uses of the desk no longer reach
                    // this branch.
                    if(controller.questionSelected == 1)
                    {
                        controller.hasSpear = true;

                        controller.broom.SetActive(false);
                        controller.knife.SetActive(false);
                        controller.hasKnife = false;
                    }

                    controller.player.canMove = true;
                }
            }

            if (controller.hasLockpick)
            {
                stop = true;
                controller.TypeWrite("The skewers sit on the nightstand.", controller.centerText,
                    () => { stop = false; });

                while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop) { yield return null; }

                controller.centerText.text = "";
                controller.player.canMove = true;
            }

            if (controller.hasDisguise)
            {
                stop = true;
                controller.TypeWrite("Clothing similar to Evvano's sits on the nightstand.", controller.centerText,
                    () => { stop = false; });

                while (stop) { yield return null; }

                controller.SetQuestions(2, "Wear the robes", "Leave it be", null, null);
                while (controller.questioning) { yield return null; }

                if(controller.questionSelected == 1)
                {
                    // Fades to black in steps of 0.1 per frame so the outfit change happens off
                    // screen, then fades back with the same step.
                    Color col = controller.fade.color;
                    while(controller.fade.color.a < 1)
                    {
                        col.a += 0.1f;
                        controller.fade.color = col;
                        
                        yield return null;
                    }
                    

                    // Marks the player as disguised, sets hatNum to 0 and hides the player's first
                    // child object. It then clears hasDisguise and hides the disguise object.
                    controller.isDisguised = true;
                    controller.hatNum = 0;
                    controller.player.transform.GetChild(0).gameObject.SetActive(false);

                    controller.hasDisguise = false;
                    controller.disguise.SetActive(false);

                    controller.robeColor = "Priest";
                    while(controller.fade.color.a > 0)
                    {
                        col.a -= 0.1f;
                        controller.fade.color = col;
                        yield return null;
                    }
                }

                controller.player.canMove = true;
                controller.centerText.text = "";
            }

            
           
        }
    }
}
