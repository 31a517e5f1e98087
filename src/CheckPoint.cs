/*
 * Turns terrain contacts of a sensor into sidestep commands for the Enemy on its grandparent.
 * Point2 entering terrain layer 9 sidesteps left, Point3 entering sidesteps right, and Point1
 * leaving terrain stops the sidestep.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    Enemy enemy;
    private const int enemy_layer = 10;
    private const int terrain_layer = 9;

	// Use this for initialization
	void Start () {
        enemy = transform.parent.parent.GetComponent<Enemy>();
        // This setting is global for the physics scene, so layer 10 no longer collides with
        // terrain layer 9; every CheckPoint repeats it.
        Physics.IgnoreLayerCollision(enemy_layer, terrain_layer);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != terrain_layer)
        {
            return;
        }

        switch (gameObject.name)
        {
            case "Point2":
                enemy.SidestepLeft();
                break;
            case "Point3":
                enemy.SidestepRight();
                break;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer != terrain_layer)
        {
            return;
        }

        switch (gameObject.name)
        {
            case "Point1":
                enemy.StopSidestep();
                break;
        }
    }
}
