/*
 * Each frame, reads the arrow keys to move the player through MovementController and to choose
 * walk or idle animations. On Space or Z, calls Interact on a layer-9 collider near the player.
 * None of this input is read while canMove is false.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public MovementController move;
	public Controller controller;
	public tk2dSpriteAnimator anim;
	public bool noAnim;
	public Vector2 moveSpeed = new Vector2(2, 0);

	public bool canMove = true;
	public bool canInteract = true;

	void Start () {
		move = GetComponent<MovementController>();
		anim = GetComponent<tk2dSpriteAnimator>();
	}
	
	void Update () {

		if (canMove) {
			if (Input.GetKey (KeyCode.RightArrow)) {
				move.Move (moveSpeed);
				// While the camera follows, the priest moves by the same amount, and moving left
				// is blocked below.
				if (controller.camera.doFollow) {
					controller.priest.GetComponent<MovementController> ().Move (moveSpeed);
					controller.priest.GetComponent<tk2dSpriteAnimator> ().Play ("WalkPriest");
				}
				transform.localScale = new Vector2 (1, 1);
				anim.Play ("Walk" + controller.robeColor);
			}
			if (Input.GetKey (KeyCode.LeftArrow) && !controller.camera.doFollow) {
				move.Move (-moveSpeed);
				transform.localScale = new Vector2 (-1, 1);
				anim.Play ("Walk" + controller.robeColor);
			}
			if (!Input.GetKey (KeyCode.LeftArrow) && !Input.GetKey (KeyCode.RightArrow)) {
				anim.Play ("Idle" + controller.robeColor);
			}

			if ((Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Z)) && canInteract) {
				// The test box reaches one unit beyond the player's position on every side, and 1
				// << 9 limits hits to layer 9.
				Collider2D col = Physics2D.OverlapArea ((Vector2)transform.position - Vector2.one, (Vector2)transform.position + Vector2.one, 1 << 9);
				if (col) {
					col.gameObject.GetComponent<Interactable> ().Interact ();
				}
			}

			// Reset every frame, so setting canInteract to false blocks interaction for one Update
			// only.
			if (!canInteract)
				canInteract = true;
		} else if (!noAnim) {
			anim.Play ("Idle" + controller.robeColor);
		}
	}
}
