/*
 * Handles using the bed. It freezes the player and runs a coroutine. Before day 3 the coroutine
 * asks through the controller's two-option prompt whether to sleep; on the first option it
 * advances controller.day and calls StartDay. From day 3 on it only shows a refusal. Movement
 * comes back when the player declines or after the refusal closes, but not after sleeping.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Bed : Interactable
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
        if(controller.day < 3)
        {
            stop = true;
            controller.TypeWrite("Do you want to sleep the day away?", controller.centerText,
                () => { stop = false; });

            // Holds until the TypeWrite callback clears stop, so the prompt opens only after the
            // question has finished typing.
            while(stop) { yield return null; }

            controller.SetQuestions(2, "Sleep", "Not now", null, null);

            while (controller.questioning) { yield return null; }

            if(controller.questionSelected == 1)
            {
                if(controller.day < 3)
                {
                    controller.day++;
                    controller.StartDay(controller.day);
                }
            } else {
                controller.player.canMove = true;
            }

            controller.centerText.text = "";
        } else
        {
            stop = true;
            controller.TypeWrite("The day has come, you cannot rest.", controller.centerText,
                () => { stop = false; });

            // Waits while no Z or Space press happens this frame, or while stop is still true
            // because the line is typing. A press made during typing is therefore ignored.
            while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop) { yield return null; }

            controller.centerText.text = "";

            controller.player.canMove = true;
        }
    }
}
