/*
 * Moves the object in whole-unit steps against tiles on tilesMask and carries fractional movement
 * over between calls in remainderVel. Each step is checked with TileCollides, a box-overlap test
 * at an offset. The same test lets horizontal motion climb or drop one-unit ledges and sets
 * isGrounded after every move.
 */
using UnityEngine;

public class MovementController : MonoBehaviour {

	BoxCollider2D box;
	/// <summary>
	/// 256 is bit 8, so by default only layer 8 counts as solid.
	/// </summary>
	public LayerMask tilesMask = 256;
	Bounds colBounds;
	Vector2 remainderVel;
	Vector2 roundedVel;
	Vector2 lastMoveDir = Vector2.up;
	Vector2 direction;

	public bool isGrounded;

	void Awake () {
		box = GetComponent<BoxCollider2D> ();
	}
	
	/// <summary>
	/// Example: two calls of 0.4 in x move 0 units and then 1 unit, because the remainder 0.8
	/// rounds to 1 and leaves -0.2. Mathf.Round rounds .5 to the even integer, so a remainder of
	/// 0.5 moves nothing. After hitting a wall the returned x is 0, even if earlier steps in the
	/// same call moved the object.
	/// </summary>
	public Vector2 Move(Vector2 deltaMovement) {
		remainderVel += deltaMovement;

		roundedVel.x = Mathf.Round (remainderVel.x);
		remainderVel.x -= roundedVel.x;
		direction.x = Sign(roundedVel.x);

		roundedVel.y = Mathf.Round (remainderVel.y);
		remainderVel.y -= roundedVel.y;
		direction.y = Sign(roundedVel.y);

		if(roundedVel.x != 0) {
			for(int i=0; i<Mathf.Abs(roundedVel.x); i++) {

				if(TileCollides(direction.x, 0, tilesMask) && !TileCollides(direction.x, 1, tilesMask)) { //step up
					transform.Translate(Vector2.up);
				}

				// Open ahead at this level and one unit lower, but solid two units down, means a
				// one-unit drop, so the object steps down to stay on the ground.
				if(!TileCollides(direction.x, 0, tilesMask) && !TileCollides(direction.x, -1, tilesMask) && TileCollides(direction.x, -2, tilesMask)) { //step down
					transform.Translate(-Vector2.up);
				}

				// The remainder is also discarded here so that leftover fractions do not push into
				// the wall on the next call.
				if(TileCollides(direction.x, 0, tilesMask)) {//collide to side of wall
					roundedVel.x = 0;
					remainderVel.x = 0;
					break;
				}
				else {
					transform.Translate(Vector2.right * direction.x);
				}
				
			}
		}

		if(roundedVel.y != 0) {
			for(int i=0; i<Mathf.Abs(roundedVel.y); i++) {
				if(roundedVel.y > 0) {
					if(TileCollides(0, direction.y, tilesMask)) {
						roundedVel.y = 0;
						remainderVel.y = 0;
						break;
					}
					else {
						transform.Translate(Vector2.up);
						lastMoveDir.y = 1;
					}
				}
				else {
					if(TileCollides(0, -1, tilesMask)) {
						roundedVel.y = 0;
						remainderVel.y = 0;
						break;
					}
					else {
						transform.Translate(-Vector2.up);
						lastMoveDir.y = -1;
					}
				}
			}
		}

		isGrounded = TileCollides (0, -1, tilesMask);

		return new Vector2 (roundedVel.x, roundedVel.y); //returns how much it moved this frame
	}


	public bool TileCollides(float xDir, float yDir, LayerMask mask) { //returns true if the specific points aren't air

		colBounds = box.bounds;
		// Shrinks the box by 0.25 on each side so that merely touching neighbouring tiles does not
		// count as an overlap.
		colBounds.Expand (new Vector2 (-0.5f, -0.5f));

		Collider2D col = Physics2D.OverlapArea (new Vector2 (colBounds.min.x + xDir, colBounds.min.y + yDir), new Vector2 (colBounds.max.x + xDir, colBounds.max.y + yDir), mask);
		if(col == null) //if the sweep isnt hitting anything, theres no collision
			return false;
		else
			return true;
	}

	public void ZeroRemainder() {
		remainderVel = Vector2.zero;
	}

	/// <summary>
	/// Mathf.Sign returns 1 for 0, but this method returns 0, so a zero move gets no direction.
	/// </summary>
	public float Sign(float num) {
		if (num == 0)
			return 0;
		else
			return Mathf.Sign (num);
	}

}
