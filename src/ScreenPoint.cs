/*
 * On a key or mouse press other than Escape or Home, raycasts from the mouse up to 100 units,
 * moves the marker ball just above the hit point and turns the player toward it.
 */
using UnityEngine;

public class ScreenPoint : MonoBehaviour 
{
	Camera cam;
	RaycastHit hitt;
	public	Transform player;
	public Transform ball;

	void Start () 
	{
		cam = Camera.main;
		hitt = new RaycastHit();
	}

	const float max_distance = 100.0f;
	void Update () 
	{
		if(Input.anyKeyDown && !Input.GetKeyDown(KeyCode.Escape) && !Input.GetKeyDown(KeyCode.Home))
		{
			Ray ray = cam.ScreenPointToRay( Input.mousePosition );
			if(Physics.Raycast(ray, out hitt, max_distance))
			{
				if(hitt.transform != null)
				{
					ball.position = new Vector3(hitt.point.x, hitt.point.y + 0.2f, hitt.point.z);
					player.GetComponent<Player>().TurnToEnemy(ball);
				}
			}
		}
	}
}
