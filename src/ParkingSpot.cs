/*
 * Acts as a goal zone that ends the level in one of three modes. In race mode (endOnEnter), the
 * chassis entering the trigger mutes all non-soundtrack audio, freezes every rigidbody and flags
 * the end, and the next Update calls EndGame("Win"). In dump mode, cargo entering or leaving
 * changes objectsInBounds and swaps its tag; once enough cargo is inside, Update runs a countdown
 * that ends in a win or a fail depending on that count. Otherwise the chassis must sit fully
 * inside the box while a countdown runs, optionally held until all rings or coins are collected.
 * Update does nothing until 0.2 s after Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TexturePacker_Loader;
using LitJson;

public class ParkingSpot : MonoBehaviour
{

	/// <summary>
	/// This zone's collider; OnTriggerStay compares its world bounds with those of the chassis
	/// collider found in Start.
	/// </summary>
	private BoxCollider thisCollider;
	private BoxCollider playerCollider;
	private Bounds thisBounds;
	private Bounds otherBounds;
	/// <summary>
	/// Countdown length in seconds; timer is reset to this when the chassis stops being fully
	/// inside, or when too few cargo pieces remain.
	/// </summary>
	public float timerLimit = 3f;
	public float timer;
	public Text timerText;
	public bool playerInBounds;
	
	[Header("Race Config")]
	public bool endOnEnter;
	private bool enteredEnd;
	
	[Header("Collect Config")]
	public bool useTotalCoins;
	public bool useTotalRings;
	
	[Header("Dump Config")]
	public bool DumpMode;
	/// <summary>
	/// Tag cargo carries outside the zone; inside, it is swapped to "CargoOK" and restored on exit.
	/// </summary>
	public string dumpObjectTag;
	public int objectsToPass = 3;
	public int objectsInBounds;
	public int minObjectsForUI = 1;
	
	/// <summary>
	/// Set by delayedUpdate 0.2 s after Start; until then Update returns at once.
	/// </summary>
	private bool doUpdate;

    // Use this for initialization
    void Start ()
	{
		timerText = ALRORIOSingleton<GameManager>.I.parkingTimerLabel;
		thisCollider = GetComponent<BoxCollider>();
		// Needs an object tagged "Chasis" with a BoxCollider in the scene when Start runs.
		playerCollider = GameObject.FindGameObjectWithTag("Chasis").GetComponent<BoxCollider>();
		timer = timerLimit;
		timerText.gameObject.SetActive(false);
	    StartCoroutine(delayedUpdate());
	}

	IEnumerator delayedUpdate()
	{
		yield return new WaitForSeconds(0.2f);
		doUpdate = true;
	}

	/// <summary>
	/// True only when both corners of the second box lie inside the first, which for axis-aligned
	/// bounds means full containment; a chassis overhanging the edge by any amount fails.
	/// </summary>
	public bool testBounds(Bounds Encapsulator, Bounds Encapsulating)
    {
        return Encapsulator.Contains(Encapsulating.min) && Encapsulator.Contains(Encapsulating.max);
    }
    
    /// <summary>
    /// Plain parking mode only; rechecks full containment on every physics step, so the timer
    /// resets as soon as the chassis pokes out.
    /// </summary>
    void OnTriggerStay (Collider other) {
	    if (endOnEnter == false && !DumpMode)
	    {
	     	if(other.gameObject.tag == "Chasis")
		    {
		    	thisBounds = thisCollider.bounds;
		     	otherBounds = playerCollider.bounds;
		     	playerInBounds = testBounds(thisBounds, otherBounds);
			    
			    if (playerInBounds)
			    {
			    	timerText.gameObject.SetActive(true);
			    }
			    else
			    {
			    	timer = timerLimit;
			    	timerText.gameObject.SetActive(false);
			    }
		    }
	    }

    }
    
   
    void OnTriggerEnter(Collider col)
    {

	    if (DumpMode && !endOnEnter)
	    {
	    	if(col.gameObject.tag == dumpObjectTag)
		    {
			    if(col.gameObject.tag == dumpObjectTag || col.gameObject.tag == "CargoOK")
			    {
				    // Counted once per entry; the retag lets OnTriggerExit match the object
				    // whether or not it is still tagged dumpObjectTag.
				    col.gameObject.GetComponent<CargoObject>().changeDumpState(true);
				    col.gameObject.tag = "CargoOK";
				    objectsInBounds += 1;
				    col.gameObject.GetComponent<CargoObject>().hitOnce = true;
			    }
		    }

	    }
	    else if (endOnEnter && col.gameObject.tag == "Chasis")
	    {
		    // Update picks this up on its next frame and calls EndGame("Win").
		    enteredEnd = true;
		    //End level for race mode
		    var audios = FindObjectsOfType<AudioSource>();
		    // Disables every audio source except those on objects with a Soundtracks component,
		    // then plays the end-of-level sound.
		    foreach (var audio in audios)
		    {
			    if (audio.GetComponent<Soundtracks>() == null)
			    {
				    audio.enabled = false;
			    }
		    }
		    ALRORIOSingleton<GameManager>.I.endOfLevelSound.GetComponent<AudioSource>().enabled = true;
		    ALRORIOSingleton<GameManager>.I.endOfLevelSound.Play();
		    var rbs = FindObjectsOfType<Rigidbody>();
		    // Freezes all physics by making every rigidbody kinematic.
		    foreach (var rb in rbs)
		    {
			    rb.isKinematic = true;
		    }
		    Debug.Log("OnTriggerEnter with " + col.gameObject.name);
	    }
	    else if (col.gameObject.tag == "Chasis")
	    {
		    // OnTriggerStay corrects this while the chassis is only partly inside.
		    playerInBounds = true;
		    timerText.gameObject.SetActive(true);
	    }
	    
    }
    
    void OnTriggerExit(Collider col)
    {
	    // Cleared for whatever collider leaves, not only the chassis.
	    playerInBounds = false;
	    timerText.gameObject.SetActive(false);
	    
	    if (DumpMode)
	    {
	    	if(col.gameObject.tag == dumpObjectTag || col.gameObject.tag == "CargoOK")
		    {
	    		col.gameObject.GetComponent<CargoObject>().changeDumpState(false);
		    	col.gameObject.tag = dumpObjectTag;
				objectsInBounds -= 1;
				// Too few inside stops the countdown; it starts again from the full time.
				if (objectsInBounds < minObjectsForUI) timer = timerLimit;
			    col.gameObject.GetComponent<CargoObject>().hitOnce = false;

		    }
	    }


    }
    
    // Update is called once per frame
	void Update ()
	{

		if (!doUpdate) return;
		
		//Code for Time Trial or Coins
		if (playerInBounds && !endOnEnter && !DumpMode)
		{
			if (useTotalRings && ALRORIOSingleton<GameManager>.I.totalRingObjects == 0)
			{
				// The label rounds with "N0" and the win fires at 1 s rather than 0, so counting
				// down from 3 s shows 3, 2 and 1 before the win.
				timer -= Time.deltaTime;
				timerText.text = timer.ToString("N0");
				
				if (timer <= 1f)
				{
					ALRORIOSingleton<GameManager>.I.EndGame("Win");
					// Disabling this component stops Update, so EndGame is called only once.
					gameObject.GetComponent<ParkingSpot>().enabled = false;
				}
			}
			else if (useTotalRings && ALRORIOSingleton<GameManager>.I.totalRingObjects != 0)
			{
				// While rings remain, the timer is held and this prompt replaces the number.
				timerText.text = "Pass all rings...";
			}
			else if (useTotalCoins && ALRORIOSingleton<GameManager>.I.totalCoinObjects == 0)
			{
				timer -= Time.deltaTime;
				timerText.text = timer.ToString("N0");
				
				if (timer <= 1f)
				{
					ALRORIOSingleton<GameManager>.I.EndGame("Win");
					gameObject.GetComponent<ParkingSpot>().enabled = false;
				}
			}
			else if(useTotalCoins && ALRORIOSingleton<GameManager>.I.totalCoinObjects != 0)
			{
				timerText.text = "Collect all coins...";
			}
			else
			{
				// Reached only when neither rings nor coins are required: a plain countdown.
				timer -= Time.deltaTime;
				timerText.text = timer.ToString("N0");
				
				if (timer <= 1f)
				{
					ALRORIOSingleton<GameManager>.I.EndGame("Win");
					gameObject.GetComponent<ParkingSpot>().enabled = false;
				}
			}
		}
		//Code for Dump Mode
		else if (DumpMode == true && Time.timeSinceLevelLoad > 1f && objectsInBounds >= minObjectsForUI
               && endOnEnter == false)
        {
	        if (objectsInBounds >= minObjectsForUI)
	        {
		    timerText.gameObject.SetActive(true);
	        }
	        else
	        {
		    timerText.gameObject.SetActive(false);    	
	        }
	        
		    timer -= Time.deltaTime;
		    timerText.text = timer.ToString("N0");

	        // With the default objectsToPass of 3, having 3 or more pieces inside at expiry wins
	        // and fewer fails.
	        if (timer <= 0.1f && objectsInBounds >= objectsToPass)
	        {
				ALRORIOSingleton<GameManager>.I.EndGame("Win");
				gameObject.GetComponent<ParkingSpot>().enabled = false;
	        }
	        else if (timer <= 0.1f && objectsInBounds <= objectsToPass)
	        {
				ALRORIOSingleton<GameManager>.I.EndGame("Fail");
				gameObject.GetComponent<ParkingSpot>().enabled = false;
	        }
        }
		else if(enteredEnd)
		{
			// Runs on the frame after the chassis triggers the race end.
			ALRORIOSingleton<GameManager>.I.EndGame("Win");
			gameObject.GetComponent<ParkingSpot>().enabled = false;
		}
		
    }
    
}
