/*
 * Sits under a waypoint-following object and halts or resumes the parent's s_Waypoints through
 * StopCollider, depending on what its trigger overlaps. Entering a CrossRoadTrigger opens a
 * six-second window in which STOP-tagged semaphore colliders are ignored, while GO-tagged ones
 * always resume. A WaypointCar overlap stops the parent and destroys it five seconds later. A
 * Chasis overlap stops it, resumes it after three seconds, and on entry plays every BeepBeepSound
 * child's audio.
 */
using UnityEngine;
using System.Collections;

public class S_WaypointStopper : MonoBehaviour
{

    bool isColliding;
    s_Waypoints wp;
    public bool inCrossRoads = false;

    void Start()
    {
        // The parent must carry an s_Waypoints component, because every trigger handler uses wp.
        wp = transform.parent.gameObject.GetComponent<s_Waypoints>();
    }

    void OnTriggerEnter(Collider col){

		if (col.gameObject.tag == "CrossRoadTrigger"){
            StartCoroutine(WaitAndDisable());
        }

        else if (col.gameObject.tag == "Chasis"){
            foreach (Transform child in wp.gameObject.transform){
                if (child.gameObject.name == "BeepBeepSound"){
                    
                    AudioSource audioSource = child.gameObject.GetComponent<AudioSource> ();
					audioSource.Play ();

                }
            }
        }
    }

    void OnTriggerExit()
    {

    }

	void OnTriggerStay(Collider col){

		// Overlaps with route markers are ignored, so they never stop the parent.
		if (col.gameObject.tag == "Waypoint" || col.gameObject.tag == "Turns" || col.gameObject.tag == "WrongDirection" || col.gameObject.tag == "SpeedLimiter"){
            return;
		}

		isColliding = true;

		if (col.gameObject.tag == "WaypointCar"){
			isColliding = true;
			wp.StopCollider (true);
			// OnTriggerStay runs on every frame of the overlap, so each frame starts another
			// five-second coroutine, and the first one to finish destroys the parent.
			StartCoroutine (WaitAndDestroy (col.gameObject));
		}

        if (col.gameObject.tag == "Chasis"){
			isColliding = true;
			wp.StopCollider (true);
			// Each stay frame stops the parent again, so it actually resumes about three seconds
			// after the overlap ends.
			StartCoroutine (Wait ());
		}

        // Inside the crossroads window a STOP light is ignored, so the parent keeps moving through
        // the junction.
        if (col.gameObject.tag == "SemaphoreColliderSTOP" && !inCrossRoads){
            isColliding = true;
            wp.StopCollider(true);
        }

        else if (col.gameObject.tag == "SemaphoreColliderGO")
        {
            isColliding = false;
            wp.StopCollider(false);
        }
	}

    IEnumerator Stoper(Collider col){

		s_Waypoints wp = transform.parent.gameObject.GetComponent<s_Waypoints> ();
		wp.StopCollider (true);
        yield return new WaitForSeconds(5f);
        wp.StopCollider(false);	
	}

    IEnumerator WaitAndDestroy(GameObject other)
    {
        yield return new WaitForSeconds(5f);
        Destroy(transform.parent.gameObject);
    }

    IEnumerator WaitAndEvenSpeed(GameObject other)
    {
		yield return new WaitForSeconds(5f);

		if (other.gameObject != null){
			wp.speedLimit = other.GetComponent<s_Waypoints> ().speedLimit;
		}

		wp.StopCollider (false);
    }

    IEnumerator Wait(){
        yield return new WaitForSeconds(3f);
        wp.StopCollider(false);
    }

    IEnumerator WaitAndDisable(){
        inCrossRoads = true;
        yield return new WaitForSeconds(6f);
        inCrossRoads = false;
    }

    IEnumerator Starter(){

		s_Waypoints wp = transform.parent.gameObject.GetComponent<s_Waypoints> ();
		wp.StopCollider (false);
		yield return new WaitForSeconds(0);

	}

}
