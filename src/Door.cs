/*
 * Runs the door conversation as a coroutine whose script depends on controller.day: day 1 and day
 * 2 are question-and-answer chats with the guard, and day 3 either plays a disguised escape
 * attempt or starts the controller's Sacrifice coroutine. Each line of text goes through
 * controller.TypeWrite, and the shared stop flag together with key polling orders the steps: stop
 * is raised before a line, the delegate passed to TypeWrite clears it, and each wait loop holds
 * until that happens and, where the player must acknowledge the line, until Space or Z is pressed.
 * Choices come from controller.SetQuestions; the coroutine waits while controller.questioning is
 * true and then branches on the 1-based controller.questionSelected.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Door : Interactable {

	/// <summary>
	/// Supplies the shared game state used below: the day, the text output, the question menu, the
	/// fade overlay and the scene objects.
	/// </summary>
	public Controller controller;
	public int wrong;
	/// <summary>
	/// Raised before each TypeWrite and cleared by the delegate passed to it, so every wait loop
	/// below can tell when the current line has finished.
	/// </summary>
	bool stop;

	/// <summary>
	/// Player movement is frozen for the whole conversation. The day 1 and day 2 paths turn it back
	/// on at their end, but the day 3 paths in this file leave it off.
	/// </summary>
	public override void Interact() {

		controller.player.canMove = false;
		StartCoroutine(CInteract());

	}

	/// <summary>
	/// Key checks use GetKeyDown, which is true only on the frame the key goes down, so holding a
	/// key does not skip several lines at once.
	/// </summary>
	IEnumerator CInteract() {

		if (controller.day == 1) {

			stop = true;
			controller.TypeWrite("You knock on the door, awaking the guard outside.", controller.centerText, delegate() { stop = false; });

			// Both conditions must hold before the loop exits: typing has finished (stop cleared)
			// and there is a fresh Space or Z press. A press made while the text is still typing
			// is ignored.
			while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
				yield return null;
			}

			stop = true;
			controller.TypeWrite("Hmm, Hi oh hero- hm... Do y-you need anything?", controller.centerText, delegate() { stop = false; });

			// This wait needs no key press, so the menu opens as soon as the guard's line finishes
			// typing.
			while (stop) {
				yield return null;
			}

			stop = true;
			// The first argument is the number of options. After the wait below, questionSelected
			// holds the chosen option as a 1-based index.
			controller.SetQuestions(4,
				"Where am I?",
				"Who are you?",
				"Can I leave?",
				"Nevermind"
			);

			while (controller.questioning) {
				yield return null;
			}

			// Raised before branching so that the wait below holds until the chosen answer has
			// finished typing.
			stop = true;
			if (controller.questionSelected == 1)
				controller.TypeWrite("Oh, this is a Chaac temple, south from the main one. Don't you remember arriving here last night? Tierri brought you.", controller.centerText, delegate() { stop = false; });
			if (controller.questionSelected == 2)
				controller.TypeWrite("Me? I'm Bevis. I'm... well... a guard for the temple. Sorry, I'm not as interesting as the hero.", controller.centerText, delegate() { stop = false; });
			if (controller.questionSelected == 3)
				controller.TypeWrite("Well, not really, sorry... but if you want something, maybe I can get someone to get it for you when they come by. But right now I can't really leave my post.", controller.centerText, delegate() { stop = false; });
			if (controller.questionSelected == 4)
				controller.TypeWrite("Ok then... Talk to you later... *snore*", controller.centerText, delegate() { stop = false; });

			while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
				yield return null;
			}

			// Clearing the text and re-enabling movement ends the day 1 conversation.
			controller.centerText.text = string.Empty;
			controller.player.canMove = true;

		}

		if (controller.day == 2) {

			stop = true;
			controller.TypeWrite("You knock on the door, awaking the guard outside.", controller.centerText, delegate() { stop = false; });

			while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
				yield return null;
			}

			stop = true;
			controller.TypeWrite("Oh- hm- what? Oh, hello hero. Is there something you need?", controller.centerText, delegate() { stop = false; });

			while (stop) {
				yield return null;
			}

			stop = true;
			controller.SetQuestions(4,
				"Am I a Prisoner?",
				"The rain is getting worse, right?",
				"Were you sleeping earlier?",
				"Nevermind"
			);

			while (controller.questioning) {
				yield return null;
			}

			stop = true;
			// Option 1 opens a nested menu with three options. The fourth label is passed as null
			// to match the count of 3.
			if (controller.questionSelected == 1) {
				controller.TypeWrite("What?! Ha ha ha ha! Of course not! You are the hero, we would never take the hero as a prisoner.", controller.centerText, delegate() { stop = false; });
				while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
					yield return null;
				}
				controller.SetQuestions(3,
					"Why can't I leave, then?",
					"What is this journey?",
					"Nevermind",
					null
				);
				while (controller.questioning) {
					yield return null;
				}
				// Raised again because the delegate of the previous answer has already cleared it.
				stop = true;
				if (controller.questionSelected == 1)
					controller.TypeWrite("You must understand, that is for your safety. But don't worry, you'll leave tomorrow for the journey.", controller.centerText, delegate() { stop = false; });
				if (controller.questionSelected == 2)
					controller.TypeWrite("Well, it's only the greatest honor one can have. Didn't they tell you that?", controller.centerText, delegate() { stop = false; });
				if (controller.questionSelected == 3)
					controller.TypeWrite("Well, ok... Tomorrow is the big day, huh? *snore*", controller.centerText, delegate() { stop = false; });
				while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
					yield return null;
				}
			}
			
			else if (controller.questionSelected == 2)
				controller.TypeWrite("It is. My village was taken by a flood on the first week, and now, two months all the crops are dying...\nThat's why I dedicated my life to the temple, and that's why we belive you'll help us!", controller.centerText, delegate() { stop = false; });
			else if (controller.questionSelected == 3)
				controller.TypeWrite("N-no! Of course not...\nCan you not tell Tierri?", controller.centerText, delegate() { stop = false; });
			else if (controller.questionSelected == 4)
				controller.TypeWrite("Well, ok... Tomorrow is the big day, huh? *snore*", controller.centerText, delegate() { stop = false; });
			// All branches share this wait. After the nested branch, the key that ended the inner
			// wait is still down on this frame, so this loop exits at once without a second press.
			while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
				yield return null;
			}

			controller.centerText.text = string.Empty;
			controller.player.canMove = true;

		}

		if (controller.day == 3) {

			// When disguised, the player goes through a scripted conversation in which a wrong
			// choice ends the game. Otherwise the controller's Sacrifice coroutine takes over.
			if (controller.isDisguised) {

                // Alpha rises by 0.09 each frame and the loop does not clamp it. Starting from 0,
                // this takes 12 frames and leaves alpha near 1.08; the fade-in below removes the
                // same step each frame until alpha passes zero.
                while (controller.fade.color.a < 1) {
                    Color color = controller.fade.color;
                    color.a += 0.09f;
                    controller.fade.color = color;
                    yield return null;
                }

                // The scene is swapped while the screen is fully covered. The room sprite becomes
                // the outside view at z 40, the indoor interactables and the broom are hidden, the
                // player is placed at a fixed spot and the guard is shown.
                controller.room.transform.position = new Vector3(controller.room.transform.position.x, controller.room.transform.position.y, 40);
                controller.room.sprite = controller.outsideRoom;
				controller.interactables.SetActive(false);
				controller.broom.SetActive(false);
				controller.player.transform.position = new Vector3(-174, -64, -2);
				controller.guard.SetActive(true);

                while (controller.fade.color.a > 0) {
                    Color color = controller.fade.color;
                    color.a -= 0.09f;
                    controller.fade.color = color;
                    yield return null;
                }

                // There is a half-second pause after the fade-in before the guard starts
                // animating.
                yield return new WaitForSeconds(0.5f);

				controller.guard.GetComponent<tk2dSpriteAnimator>().Play("Soldier");

				stop = true;
				controller.TypeWrite("The guard jolts awake.", controller.centerText, delegate() { stop = false; });

				while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
					yield return null;
				}
				
				stop = true;
				controller.TypeWrite("What? Oh, Priest Tierri... You scared me.", controller.centerText, delegate() { stop = false; });

				while (stop) {
					yield return null;
				}
				
				controller.SetQuestions(4,
					"It's ok, go back to sleep, Elvis.",
					"You should not be sleeping, Bevis.",
					"Why are you sleeping at work, Melvis?",
					"Is the prisoner taken care of, Beavis?"
				);
				while (controller.questioning) {
					yield return null;
				}

				// Only option 2, which calls the guard Bevis, lets the conversation continue.
				// Every other choice leads to the death ending.
				if (controller.questionSelected != 2) {
					stop = true;
					controller.TypeWrite("What? Wait, that's not my name, and you are not Tierri!", controller.centerText, delegate() { stop = false; });
					while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
						yield return null;
					}
					// The screen goes black at once, with no fade, before the knockout line is
					// typed.
					controller.fade.color = Color.black;

					stop = true;
					controller.TypeWrite("The guard swings at you and after a sharp pain, all you see is darkness.", controller.centerText, delegate() { stop = false; });
					while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
						yield return null;
					}

					stop = true;
					// No delegate is passed here, so nothing in this file clears stop, and the
					// coroutine remains in the loop below showing this ending.
					controller.TypeWrite("The hero died before he completed his assigned journey.\nThis proved to be a great offense to the God of Tempest, whose wrath made the Eternal Rain even worse, leaving all life on the world underwater.\nWith no sacrifice, humanity was doomed.", controller.centerText);
					while (stop) {
						yield return null;
					}
				}
				else {
					stop = true;
					controller.TypeWrite("I-I'm sorry sir...\nIt's just, the rainy weather makes me really sleepy...\nI mean, how long has it been raining anyway?", controller.centerText, delegate() { stop = false; });
					while (stop) {
						yield return null;
					}
					
					stop = true;
					controller.SetQuestions(4,
						"It started yesterday, and today is even worse!",
						"Two weeks, you remember that don't you?",
						"It's been a couple of months, if memory serves me.",
						"One year of rains, I don't even know how we're still here."
					);
					while (controller.questioning) {
						yield return null;
					}

					stop = true;
					// Only option 3 ("a couple of months") continues; it matches the guard's day 2
					// answer that the rain has lasted two months.
					if (controller.questionSelected != 3) {
						controller.TypeWrite("What do you mean? Tierri have you...? Wait, you're not Tierri are you?", controller.centerText, delegate() { stop = false; });
						while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
							yield return null;
						}
						controller.fade.color = Color.black;

						stop = true;
						controller.TypeWrite("The guard swings at you and after a sharp pain, all you see is darkness.", controller.centerText, delegate() { stop = false; });
						while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
							yield return null;
						}

						stop = true;
						controller.TypeWrite("The hero died before he completed his assigned journey.\nThis proved to be a great offense to the God of Tempest, whose wrath made the Eternal Rain even worse, leaving all life on the world underwater.\nWith no sacrifice, humanity was doomed.", controller.centerText);
						while (stop) {
							yield return null;
						}
					}
					else {
						// stop is still true from the assignment just before this branch, so the
						// wait below holds until this line finishes typing.
						controller.TypeWrite("Yes... Well... I'll try to stay awake from now on. I'm sorry, priest Tierri.", controller.centerText, delegate() { stop = false; });
						while (stop) {
							yield return null;
						}

						stop = true;
						controller.SetQuestions(3,
							"Good, after all, it's your royal duty.",
							"Yes, and make sure the prisioner doesn't escape.",
							"Don't fall asleep but try not to awake the hero.",
							null
						);
						while (controller.questioning) {
							yield return null;
						}

						stop = true;
						// Options 1 and 2 lead to the death ending. Option 3 fades out to the
						// escape ending.
						if (controller.questionSelected == 1) {
							controller.TypeWrite("My duty is to the temple, not to the crown! Are you an impostor posing as Tierri?!", controller.centerText, delegate() { stop = false; });
							while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
								yield return null;
							}
							controller.fade.color = Color.black;

							stop = true;
							controller.TypeWrite("The guard swings at you and after a sharp pain, all you see is darkness.", controller.centerText, delegate() { stop = false; });
							while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
								yield return null;
							}

							stop = true;
							controller.TypeWrite("The hero died before he completed his assigned journey.\nThis proved to be a great offense to the God of Tempest, whose wrath made the Eternal Rain even worse, leaving all life on the world underwater.\nWith no sacrifice, humanity was doomed.", controller.centerText);
							while (stop) {
								yield return null;
							}
						}
						if (controller.questionSelected == 2) {
							controller.TypeWrite("Prisoner? But... Tierri wouldn't call the hero a prisoner!", controller.centerText, delegate() { stop = false; });
							while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
								yield return null;
							}
							controller.fade.color = Color.black;

							stop = true;
							controller.TypeWrite("The guard swings at you and after a sharp pain, all you see is darkness.", controller.centerText, delegate() { stop = false; });
							while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
								yield return null;
							}

							stop = true;
							controller.TypeWrite("The hero died before he completed his assigned journey.\nThis proved to be a great offense to the God of Tempest, whose wrath made the Eternal Rain even worse, leaving all life on the world underwater.\nWith no sacrifice, humanity was doomed.", controller.centerText);
							while (stop) {
								yield return null;
							}
						}
						if (controller.questionSelected == 3) {
							controller.TypeWrite("I will try my best, sir... Thank you.", controller.centerText, delegate() { stop = false; });
							while (!(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z)) || stop) {
								yield return null;
							}

							// The screen fades to black at the same 0.09-per-frame step and does
							// not fade back before the escape ending is typed.
							while (controller.fade.color.a < 1) {
								Color color = controller.fade.color;
								color.a += 0.09f;
								controller.fade.color = color;
								yield return null;
							}

							stop = true;
							controller.TypeWrite("The hero escaped from his responsabilities and led a life on the run.\nThis act of selfishness may have bought some time the fugitive some time.\nBut with little food remaining and no way to grow more, the end of all human life happened in a few years, if not less.\nThe lack of an offering to the God of Tempest spelled the doom of this world.", controller.centerText);
							while (stop) {
								yield return null;
							}
						}
					}
				}
			}
			else {
				// The Sacrifice coroutine is started on this component and not waited on. This
				// coroutine then ends with player movement still disabled.
				StartCoroutine(controller.Sacrifice());
			}
		}
	}

}
