using UnityEngine;

/// <summary>
/// Drives a traffic car along its route at speedLimit units a second. S_WaypointStopper halts and
/// releases it through StopCollider.
/// </summary>
public class s_Waypoints : MonoBehaviour {
    public float speedLimit;
    public bool destroyAtEnd;
    public Transform waypoint;
    // The route; entries past its end are null.
    public Transform[] waypoints;
    private bool stopped;
    private int waypointIndex;

    public void StopCollider(bool stop) {
        stopped = stop;
    }

    void Update() {
        if (stopped || waypoint == null) return;

        transform.position = Vector3.MoveTowards(transform.position, waypoint.position, speedLimit * Time.deltaTime);
        if (Vector3.Distance(transform.position, waypoint.position) > 0.01f) return;

        waypointIndex++;
        if (waypointIndex < waypoints.Length && waypoints[waypointIndex] != null) {
            waypoint = waypoints[waypointIndex];
        }
        else {
            // After the last waypoint the car is removed, or stays where it is.
            waypoint = null;
            if (destroyAtEnd) Destroy(gameObject);
        }
    }
}
