/*
 * Cycles through the lights forever, holding each index for pauses[index] seconds and then
 * wrapping to zero. The stop collider is tagged SemaphoreColliderGO while the current light is
 * named Green, and SemaphoreColliderSTOP otherwise.
 */
using UnityEngine;
using System.Collections;

public class TrafficLight : MonoBehaviour {

	public GameObject[] lights;
	public int[] pauses;
	public int initialPause = 0;
	public GameObject stopCollider;

    public int lightIndex;

	IEnumerator Start () {

		while(true){

			if (lights[lightIndex].gameObject.name == "Green"){
				stopCollider.gameObject.tag = "SemaphoreColliderGO";
			} else {
				stopCollider.gameObject.tag = "SemaphoreColliderSTOP";
			}

			foreach(GameObject light in lights){
				light.gameObject.SetActive(true);
			}

			lights[lightIndex].gameObject.SetActive(false);

			// pauses must have at least as many entries as lights.
			yield return new WaitForSeconds(pauses[lightIndex]);
            lightIndex++;

			if (lightIndex >= lights.Length){
				lightIndex = 0;
			}
		}

	}
}
