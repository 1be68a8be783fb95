/*
 * Tracks one piece of cargo. When it hits an object tagged MapFloor outside the dump zone while
 * enabled, it decrements the game manager's currentCargoObjects, calls the player's
 * cargoDropPenalty and disables itself. One second later it freezes its rigidbody and turns off
 * its colliders. Leaving a ParkingSpot clears the dump flag, and changeDumpState sets it from
 * outside.
 */
using UnityEngine;
using System.Collections;

public class CargoObject : MonoBehaviour
{
    public bool inDumpBounds = false;
    public bool hitOnce = false;

    void Start()
    {
    }

    void OnCollisionEnter (Collision col)
    {
        // Collision messages still arrive on a disabled component, so the enabled check is what
        // stops later floor hits from being counted again.
        if (col.gameObject.tag == "MapFloor" && !inDumpBounds && enabled)
        {
            ALRORIOSingleton<GameManager>.I.currentCargoObjects--;
            ALRORIOSingleton<GameManager>.I.playerObject.GetComponent<PlayerHandler>().cargoDropPenalty();
            gameObject.GetComponent<CargoObject>().enabled = false;
            StartCoroutine(applyKinematicDelayed());
        }    
    }

    void OnCollisionExit (Collision col)
    {
        if (col.gameObject.tag == "ParkingSpot")
        {
            inDumpBounds = false;
        }
    }

    IEnumerator applyKinematicDelayed()
    {
        yield return new WaitForSeconds(1);

        gameObject.GetComponent<Rigidbody>().isKinematic = true;
        if (gameObject.GetComponent<SphereCollider>() != null)
            gameObject.GetComponent<SphereCollider>().enabled = false;
        if (gameObject.GetComponent<MeshCollider>() != null)
            gameObject.GetComponent<MeshCollider>().enabled = false;
        if (gameObject.GetComponent<BoxCollider>() != null)
            gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// While inBounds is true, floor contact costs nothing.
    /// </summary>
    public void changeDumpState(bool inBounds)
    {
        inDumpBounds = inBounds;
    }
}
