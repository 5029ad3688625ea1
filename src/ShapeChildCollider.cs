/*
 * Forwards collision enter and stay events from a child collider to its ShapeControl, and ignores
 * them when none is assigned.
 */
using UnityEngine;

public class ShapeChildCollider : MonoBehaviour
{
	public ShapeControl control;
    private void OnCollisionEnter2D(Collision2D collision)
    {
		if (control != null)
		{
			control.Handle_Collision(collision);
		}
	}

	private void OnCollisionStay2D(Collision2D collision)
	{
		if (control != null)
		{
			control.Handle_Collision(collision);
		}
	}


}
