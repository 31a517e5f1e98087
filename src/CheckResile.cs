/*
 * While a trigger overlaps terrain layer 9, on entry and on every physics step after, it sends
 * Resile to this object and its ancestors; with default options SendMessageUpwards logs an error
 * if none handles it.
 */
using UnityEngine;

public class CheckResile : MonoBehaviour
{
    private const int terrain_layer = 9;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == terrain_layer)
        {
            SendMessageUpwards("Resile");
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == terrain_layer)
        {
            SendMessageUpwards("Resile");
        }
    }
}
