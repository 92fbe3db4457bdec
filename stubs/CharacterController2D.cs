// Replacement for the third-party CharacterController2D, written from PlayerController's calls:
// moves the object's collider along x then y against the solid colliders it collides with.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
	public Vector3 velocity;
	public event Action<RaycastHit2D> onControllerCollidedEvent;

	public void move(Vector3 delta)
	{
		Vector3 start = transform.position;
		List<Collider2D> hits = new List<Collider2D>();
		Slide(0, delta.x, hits);
		Slide(1, delta.y, hits);
		velocity = (transform.position - start) / Time.deltaTime;
		foreach (Collider2D hit in hits.Distinct()) {
			if (onControllerCollidedEvent != null) {
				onControllerCollidedEvent(new RaycastHit2D { collider = hit });
			}
		}
	}

	/// <summary>Moves by distance along one axis, stopping short of the first solid collider in the way.</summary>
	void Slide(int axis, float distance, List<Collider2D> hits)
	{
		Collider2D own = GetComponent<Collider2D>();
		Vector3 step = Vector3.zero;
		step[axis] = distance;
		List<Collider2D> inTheWay = Physics2D.Colliders(gameObject.layer).Where(c => !c.isTrigger && c.gameObject != gameObject && !own.Overlaps(c, Vector3.zero) && own.Overlaps(c, step)).ToList();
		float side = Math.Sign(distance);
		foreach (Collider2D c in inTheWay) {
			float gap = (c.center[axis] - side * c.extents[axis]) - (own.center[axis] + side * own.extents[axis]);
			step[axis] = side * Mathf.Min(side * step[axis], side * gap);
		}
		Vector3 further = Vector3.zero;
		further[axis] = side * 0.01f;
		hits.AddRange(inTheWay.Where(c => own.Overlaps(c, step + further)));
		transform.position += step;
	}
}
