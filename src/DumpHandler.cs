/*
 * Raises and lowers the cargo area by playing the DumpUp or DumpDown animation on the object
 * tagged CargoArea, which is looked up along with the Player object 0.1 seconds after Start.
 * touchState rejects new requests while an animation runs. raiseState records the new position
 * once a two-second wait ends.
 */
using UnityEngine;
using System.Collections;

public class DumpHandler : MonoBehaviour
{
    [HideInInspector]
    public GameObject playerObject;
    [HideInInspector]
    public GameObject cargoArea;
    public bool raiseState = false;
    public bool touchState = true;

    public RCCUIController upHandle;
    public RCCUIController downHandle;

    void Start()
    {
        StartCoroutine(assignPlayerDelayed());
        StartCoroutine(assignCargoAreaDelayed());
    }

    IEnumerator assignPlayerDelayed ()
    {
        yield return new WaitForSeconds(0.1f);
        playerObject = GameObject.FindGameObjectWithTag("Player");
    }

    IEnumerator assignCargoAreaDelayed()
    {
        yield return new WaitForSeconds(0.1f);
        cargoArea = GameObject.FindGameObjectWithTag("CargoArea");
    }

    void Update()
    {
    }

    public void RaiseCargoArea ()
    {
        // Raising starts only from the lowered, idle state. cargoArea must already be set by the
        // delayed lookup.
        if (raiseState || !touchState)
            return;
        
        touchState = false;
        cargoArea.GetComponent<Animation>().Play("DumpUp");
        StartCoroutine(assignState(true));
    }

    public void LowerCargoArea()
    {
        if (!raiseState || !touchState)
            return;

        touchState = false;
        cargoArea.GetComponent<Animation>().Play("DumpDown");
        StartCoroutine(assignState(false));
    }

    IEnumerator assignState (bool state)
    {
        // raiseState flips only after this wait, so a lower request made during the raise is
        // rejected by the touchState check.
        yield return new WaitForSeconds(2);
        raiseState = state;
        touchState = true;
    }
}
