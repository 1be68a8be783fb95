/*
 * Spawns a random prefab from waypointCars at spawnPoint, first after initialDelay seconds and
 * then every spawnDelay seconds. It gives each spawn a random speed limit between 4 and 6 and
 * copies the children of waypoints, in order, into its s_Waypoints route.
 */
using UnityEngine;

public class WaypointCarSpawner : MonoBehaviour {

	public Transform spawnPoint;
	public int initialDelay;
    public int spawnDelay;
	public float maxSpeed;
	public GameObject waypoints;
	public GameObject[] waypointCars;

	void Start () {
        
        InvokeRepeating("SpawnWaypointCar",initialDelay,spawnDelay);

	}

    void SpawnWaypointCar()
    {

        int waypointCarIndex = Random.Range(0, waypointCars.Length);

        GameObject waypointCar = Instantiate (waypointCars [waypointCarIndex], spawnPoint.transform.position, spawnPoint.transform.rotation);
        waypointCar.GetComponent<s_Waypoints> ().speedLimit = Random.Range(4f,6f);
        waypointCar.GetComponent<s_Waypoints>().destroyAtEnd = true;

        s_Waypoints wpObject = waypointCar.gameObject.GetComponent<s_Waypoints>();
        

        int i = 0;
        foreach (Transform waypoint in waypoints.transform)
        {
            if (i == 0)
            {
                // The first child also becomes the current target, so the spawned object heads to
                // the start of the route.
                wpObject.waypoint = waypoint.gameObject.transform;
            }
            // The prefab's waypoints array needs at least as many slots as waypoints has children.
            wpObject.waypoints[i] = waypoint.gameObject.transform;

            i++;
        }
    }
}
