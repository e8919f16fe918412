/*
 * Base for anything the player can activate; PlayerMovement calls Interact on one found nearby.
 */
using UnityEngine;

public abstract class Interactable : MonoBehaviour {

	public abstract void Interact ();

}
