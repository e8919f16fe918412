/*
 * Handles the chest by freezing the player and running a coroutine with three outcomes. Without
 * lockpick or disguise it shows a locked message, and with the disguise held it reports the chest
 * as empty. Otherwise, with the lockpick held, it fades the screen to black and shows the opened
 * room sprite. It then swaps the lockpick item for the disguise, waits for Z or Space, and fades
 * back before restoring movement.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Chest : Interactable
{
    public Controller controller;
    private bool stop;
    public bool canInteract = true;

    public override void Interact()
    {
        controller.player.canMove = false;
        StartCoroutine(CInteract());
    }

    IEnumerator CInteract()
    {
        if (!controller.hasLockpick && !controller.hasDisguise)
        {
            stop = true;
            controller.TypeWrite("A locked chest, you wonder what's inside.", controller.centerText,
                () => { stop = false; });

            while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop) { yield return null; }

            controller.centerText.text = "";
            controller.player.canMove = true;
        } else if(controller.hasDisguise)
        {
            stop = true;
            controller.TypeWrite("The chest is empty now.", controller.centerText, () => { stop = false; });

            while (!Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.Z) || stop) { yield return null; }

            controller.centerText.text = "";
            controller.player.canMove = true;
        }
        else
        {
            // Color is a struct, so col is a local copy that is changed and written back each
            // frame. Starting from 0 at 0.09 per frame, alpha runs 0.09, 0.18, … 0.99, 1.08,
            // stopping after twelve frames.
            Color col = controller.fade.color;
            while(controller.fade.color.a < 1)
            {
                col.a += 0.09f;
                controller.fade.color = col;

                yield return null;
            }

            controller.room.sprite = controller.openChestRoom;
            controller.hasLockpick = false;
            controller.lockpick.SetActive(false);

            controller.hasDisguise = true;
            controller.disguise.SetActive(true);

            controller.centerText.text = "You poke the skewers inside the keyhole until you hear a click. You find priest clothes inside the chest.";
            while (!Input.GetKeyDown(KeyCode.Z) && !Input.GetKeyDown(KeyCode.Space)) { yield return null; }

            controller.centerText.text = "";

            while(controller.fade.color.a > 0)
            {
                col.a -= 0.08f;
                controller.fade.color = col;

                yield return null;
            }

            controller.player.canMove = true;
        }
    }
}
