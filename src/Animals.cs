/*
 * Populates the area around this object with a random herd at scene start. Each animal gets a
 * random prefab, a spot within 25 units at the spawner's height, a random heading, and this object
 * as parent. The first Animals to wake becomes Instance.
 */
using UnityEngine;

public class Animals : MonoBehaviour
{
    public static Animals Instance;

    public GameObject[] animals_array = new GameObject[13];

    public const int max_count = 8;

    void Awake()
    {
        if (Instance == null) Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The int overload excludes max_count, so 4 to 7 animals spawn.
        int num = Random.Range(4, max_count);   //refresh animals - random

        for (int i = 0; i < num; i++)
        {
            Vector3 pos = transform.position + Random.insideUnitSphere * 25;
            pos.y = transform.position.y;

            CreatOneAnimal(pos, Random.Range(0, animals_array.Length));
        }

        Time.timeScale = 1;
    }
	
	// Update is called once per frame
    void Update()
    {
    }

    public void CreatOneAnimal(Vector3 pos, int animal_index)
    {
        if (animal_index < 0 || animal_index >= animals_array.Length)
        {
            return;
        }

        GameObject gobj = (GameObject)Instantiate(animals_array[animal_index]);
        //update animal's position, roation and parent
        gobj.transform.position = pos;
        gobj.transform.localRotation *= Quaternion.Euler(0, Random.Range(0f, 360f), 0);
        // Copying the prefab name drops the "(Clone)" suffix Unity adds to instances.
        gobj.transform.name = animals_array[animal_index].transform.name;
        gobj.transform.parent = transform;
    }
}
