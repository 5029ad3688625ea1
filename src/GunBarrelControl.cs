/*
 * Turns the barrel with horizontal mouse drags and draws an aiming line that can show one wall
 * bounce.
 */
using UnityEngine;

public class GunBarrelControl : MonoObjectGame
{
	public LineRenderer line;
	public Transform barrel;
	public Transform barrel2;
	public Transform top;

	bool isMouseDown = false;
	Vector3 mouseBegin;
	Vector3 mouseLast;

	Vector3 vectorRotateZ = new Vector3(0f, 0f, 1f);
	public float tmp = 80f;

	void OnDrawGizmosSelected()
	{
	}

	// Use this for initialization
	public void Start()
	{
	}

	// Update is called once per frame
	public override void UpdateGame()
	{
		if (Input.GetMouseButtonDown(0))
		{
			isMouseDown = true;
			mouseBegin = mouseLast = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp(0))
		{
			isMouseDown = false;
		}
		if (isMouseDown)
		{
			Vector2 mouseDelta = Input.mousePosition - mouseLast;			
			mouseLast = Input.mousePosition;

			// Turns 0.35 degrees per pixel, negated so a rightward drag turns clockwise: a 100 px
			// drag right rotates by -35 degrees.
			transform.Rotate(vectorRotateZ, -mouseDelta.x * 0.35f);
			// Set clip angle
			Vector3 e = transform.localEulerAngles;

			e.z = MyUtils.normalAngle2(e.z);			

			// Clamped to plus or minus tmp (80 by default) after normalizing; the transform is
			// rewritten only when a limit is crossed.
			if (e.z > tmp)
			{
				e.z = tmp;
				transform.localEulerAngles = e;
			}
			if (e.z < -tmp)
			{
				e.z = -tmp;
				transform.localEulerAngles = e;
			}
		}
		// Fallback endpoint for when nothing is hit, stepped along the barrel's up in whole units
		// until it reaches top's height.
		Vector3 lp = barrel.position;
		while (lp.y < top.position.y)
			lp += barrel.up;

		lp.z = -1f;

		line.SetPosition(0, barrel2.position);
		Vector2 startP = barrel.position;
		Vector2 dir = barrel.up;
		int orderIndex = 2;			
		int loopGuard = 2; // Ko vong vo han
		do
		{			
			loopGuard--;
			// Casts on layer 9 only, with range 100. loopGuard allows at most two casts, so the
			// line shows at most one bounce.
			RaycastHit2D hit = Physics2D.Raycast(startP, dir, 100f, 1<<9);
			if (hit.collider!=null)
			{
				line.positionCount = orderIndex;
				line.SetPosition(orderIndex - 1, hit.point);

				// Mirrors the horizontal direction, as off a vertical wall, and restarts 0.1 past
				// the hit so the next cast does not hit the same collider again.
				dir.x = -dir.x;
				startP = hit.point + dir * 0.1f;

				orderIndex++;
			}
			else
			{
				// After a bounce, a miss extends the line to top's height, giving the vertices
				// barrel2, hit point and extended point.
				if(orderIndex > 2)
				{
					while (startP.y < top.position.y)
						startP += dir.normalized;
					line.positionCount = orderIndex;
					line.SetPosition(orderIndex - 1, startP);
				}
				
				break;
			}
		} while (loopGuard > 0);

		// fix No shoot (No target)
		if (orderIndex == 2)
		{
			line.positionCount = orderIndex;
			line.SetPosition(1, lp);
		}
	}
}
