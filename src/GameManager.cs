/*
 * Runs one level's session. On start it finds the player, counts the level's coins, energy items,
 * rings and cargo through staggered coroutines, loads the saved star thresholds and fills the coin
 * and ring counters. Pickup and ring callbacks count totals down and call EndGame on a win.
 * EndGame stops the car, logs analytics and may queue an interstitial; on a win it also rates
 * stars and saves coins and unlock progress in PlayerPrefs. EndGameDelayed then freezes physics,
 * silences non-soundtrack audio and shows the result canvas.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager : ALRORIOSingleton<GameManager> {
    [Header("Global Variables")]
    public float globalTimeScale;
    public int globalTargetFrameRate;
    public bool inGame;
    [Header("Reference Manager")]
    public GameObject playerObject;
    public CollectableObjets collectableObjects;
    public PassableRings passableRings;
    public Text parkingTimerLabel;
    /// <summary>
    /// Substrings matched against child object names to sort them into coins, energy items and
    /// rings; a name containing several of them counts toward each.
    /// </summary>
    public string coinObjectString;
    public string energyObjectString;
    public string ringObjectString;
	[Header("Game Settings")]
	public bool collectCoinsForWin;
    public bool passRingsForWin;
    /// <summary>
    /// When true, emptying the matching counter still updates its label but does not end the game.
    /// </summary>
    public bool disableWinForCoins;
    public bool disableWinForRings;
    [Header("Cool Settings")]
    public bool useExplosions;
    public GameObject detonationPrefab;
    [Header("Player Settings")]
    public float totalEnergy;
    public float maxImpactSpeed;

    [Header("Score Settings")]
    public int startingScore;
    public int impactPenalty;
    public int minScoreToPass;

    [Header("Sound Settings")]
    public AudioSource endOfLevelSound;

    [Header("Cargo Settings")]
    public GameObject cargoObjects;
    public int totalCargoObjects;
    public int currentCargoObjects;

    [Header("Debug Info Coins")]
    public int totalCoinObjectsInLevel;
    public int totalCoinObjects;

    [Header("Debug Info Rings")]
    public int totalRingObjectsInLevel;
    public int totalRingObjects;

    [Header("Debug Info Stars")]
    public int oneStarTime;
    public int twoStarsTime;
    public int threeStarsTime;
    public int oneStarScore;
    public int twoStarsScore;
    public int threeStarsScore;
    public int currentStarsForThisLevel;
    public int newStarsForThisLevel;

    [Header("Debug Info Other")]
    public int totalEnergyObjects;
    public int currentScore;

    [Header("Debug Info Score")]
    public int currentLevelScore;

    // Use this for initialization
    void Start() {
        // The assign coroutines wait different delays (0s, 0.3s, 1s), so counters and playerObject
        // are unset for the first moments. assignGUIvalues waits 0.1s so the coin and ring totals
        // from the zero-delay coroutines exist before the labels are written.
        StartCoroutine(assignPlayerDelayed());
        StartCoroutine(assignRingsDelayed());
        StartCoroutine(assignCollectablesDelayed());
        StartCoroutine(assignCargoDelayed());
		currentLevelScore = startingScore;

        currentStarsForThisLevel = PlayerPrefs.GetInt(ALRORIOSingleton<SimulatorManager>.I.currentLevelName + "_currentLevelStars");
        // Thresholds are stored per level as three comma-separated integers for one, two and three
        // stars. An empty string zeroes them, while fewer than three parts or non-numeric parts
        // make int.Parse or the indexing throw.
        var starTimes = PlayerPrefs.GetString("starTimesData_" + ALRORIOSingleton<SimulatorManager>.I.currentLevelName);

		if (starTimes != string.Empty){
			string[] starTimesDatas = starTimes.Split(',');
			oneStarTime = int.Parse(starTimesDatas[0]);
			twoStarsTime = int.Parse(starTimesDatas[1]);
			threeStarsTime = int.Parse(starTimesDatas[2]);
		}else{
			oneStarTime = 0;
			twoStarsTime = 0;
			threeStarsTime = 0;
		}

		// Score thresholds use the same three-part format and empty fallback; ProcessStarsScore
		// compares against them.
		var starscoreRecieved = PlayerPrefs.GetString("starScoreData_" + ALRORIOSingleton<SimulatorManager>.I.currentLevelName);

		if (starscoreRecieved != string.Empty) {
			string[] starscoreDatas = starscoreRecieved.Split (',');
			oneStarScore = int.Parse (starscoreDatas [0]);
			twoStarsScore = int.Parse (starscoreDatas [1]);
			threeStarsScore = int.Parse (starscoreDatas [2]);
		} else {
			oneStarScore = 0;
			twoStarsScore = 0;
			threeStarsScore = 0;
		}
        inGame = true;
        StartCoroutine(assignGUIvalues());
    }


    private IEnumerator assignCargoDelayed() {
        yield return new WaitForSeconds(0.3f);

        // Only active children tagged CargoObject under Start/CargoObjects are counted, and
        // currentCargoObjects starts equal to that count.
        cargoObjects = ALRORIOSingleton<SimulatorManager>.I.currentLevelActive.transform.Find("Start/CargoObjects").gameObject;
		foreach (Transform t in cargoObjects.transform)
		{
			if (t.gameObject.tag == "CargoObject" && t.gameObject.activeInHierarchy)
                totalCargoObjects++;
		}

        currentCargoObjects = totalCargoObjects;
    }


    private IEnumerator assignPlayerDelayed() {
        yield return new WaitForSeconds(1f);
        // EndGame reads playerObject, so it depends on this lookup having run, one second after
        // Start.
        playerObject = GameObject.FindGameObjectWithTag("Player");
    }


    IEnumerator assignGUIvalues() {
        yield return new WaitForSeconds(0.1f);
        if (collectCoinsForWin) {
            MenuHandlerGameplay.Instance.coinsNumberLabel.text = "0 / " + totalCoinObjectsInLevel.ToString();
        }
        else {
            // With the goal off, the counter's parent object is hidden instead.
            MenuHandlerGameplay.Instance.coinsNumberLabel.transform.parent.gameObject.SetActive(false);
        }

        if (passRingsForWin) {
            MenuHandlerGameplay.Instance.ringsNumberLabel.text = "0 / " + totalRingObjectsInLevel.ToString();
        }
        else {
            MenuHandlerGameplay.Instance.ringsNumberLabel.transform.parent.gameObject.SetActive(false);
        }
    }


    IEnumerator assignCollectablesDelayed() {
        yield return new WaitForSeconds(0f);
        collectableObjects = ALRORIOSingleton<SimulatorManager>.I.currentLevelActive.transform.Find("Collectable Objects").GetComponent<CollectableObjets>();
        foreach (Transform t in collectableObjects.transform) {
            if (t.gameObject.name.Contains(coinObjectString)) {
                totalCoinObjects++;
                totalCoinObjectsInLevel++;
            }
            if (t.gameObject.name.Contains(energyObjectString)) {
                totalEnergyObjects++;
            }
        }
    }


    IEnumerator assignRingsDelayed() {
        yield return new WaitForSeconds(0f);
        passableRings = ALRORIOSingleton<SimulatorManager>.I.currentLevelActive.transform.Find("Passable Rings").GetComponent<PassableRings>();
        foreach (Transform t in passableRings.transform) {
            if (t.gameObject.name.Contains(ringObjectString)) {
                totalRingObjects++;
                totalRingObjectsInLevel++;
            }
        }
    }


    /// <summary>
    /// Called per collected coin: with 5 in the level, the second call leaves totalCoinObjects at 3
    /// and writes "2 / 5". When the count reaches 0 and disableWinForCoins is false, the level is
    /// won.
    /// </summary>
    public void DeductCoins() {
        totalCoinObjects--;
        var currentCollectedCoins = totalCoinObjectsInLevel - totalCoinObjects;
        MenuHandlerGameplay.Instance.coinsNumberLabel.text = currentCollectedCoins + " / " + totalCoinObjectsInLevel.ToString();
        // Negative counts are clamped to zero, so any later call also meets the win check below.
        if (totalCoinObjects <= 0) {
            totalCoinObjects = 0;
        }
        if (totalCoinObjects == 0 && !disableWinForCoins) {
            EndGame("Win");
        }
    }


    /// <summary>
    /// Same countdown as DeductCoins, for rings, using ringsNumberLabel and disableWinForRings.
    /// </summary>
    public void DeductRings() {
        totalRingObjects--;
        var currentPassedRings = totalRingObjectsInLevel - totalRingObjects;
        MenuHandlerGameplay.Instance.ringsNumberLabel.text = currentPassedRings + " / " + totalRingObjectsInLevel.ToString();
        if (totalRingObjects <= 0) {
            totalRingObjects = 0;
        }
        if (totalRingObjects == 0 && !disableWinForRings) {
            EndGame("Win");
        }
    }


    public void AddScore(int amount) {
        currentScore += amount;
    }


    public Vector3 getCurrentPlayerTransformPosition(GameObject player) {
        return player.transform.position;
    }


    public Quaternion getCurrentPlayerTransformRotation(GameObject player) {
        return player.transform.rotation;
    }

    #region EndGame
    /// <summary>
    /// status is matched as "Win" or "Fail". Any other string only disables the car and gameplay
    /// canvas and starts EndGameDelayed, which then does nothing.
    /// </summary>
    public void EndGame(string status)
    {
        playerObject.GetComponent<RCCCarControllerV2>().enabled = false;
		inGame = false;
        MenuHandlerGameplay.Instance.DisableMenu(MenuHandlerGameplay.Instance.gameplayCanvas);

        if (status == "Win"){
            if (ALRORIOSingleton<AdManager>.I.IsInterstitialOnWin()){
                StartCoroutine(showInterstitialDelayed());
            }
            MenuHandlerGameplay.Instance.analytics.LogScreenView("Game Win " + ALRORIOSingleton<SimulatorManager>.I.currentLevelName);
            // Order matters. ProcessStarsData sets newStarsForThisLevel, which SetGameScore adds
            // to the coins. SetGameScore must also read the passOnce flag before
            // SetUnlockedLevelCount sets it, or a first win would award no coins.
            ProcessStarsData();
            SetGameScore(currentScore);
            SetUnlockedLevelCount();
        }
        else if (status == "Fail"){
            if (ALRORIOSingleton<AdManager>.I.IsInterstitialOnFailed()){
                StartCoroutine(showInterstitialDelayed());
            }
            MenuHandlerGameplay.Instance.analytics.LogScreenView("Game Fail " + ALRORIOSingleton<SimulatorManager>.I.currentLevelName);
        }
        StartCoroutine(EndGameDelayed(status));
    } 
    #endregion

    private void SetUnlockedLevelCount() {
        var levelSceneName = ALRORIOSingleton<SimulatorManager>.I.currentLevelName;
        // The passOnce flag is 0 until the level's first win, so the unlocked count rises only
        // once per level, for example from 3 to 4.
        int checkInt = PlayerPrefs.GetInt("passOnce_" + levelSceneName);

        if (checkInt == 0) {
            PlayerPrefs.SetInt("passOnce_" + levelSceneName, 1);
            int levelCount = PlayerPrefs.GetInt("unlockedLevelCount");
            int newLevelCount = levelCount + 1;
            Debug.Log("New Level Unlock count: " + newLevelCount);
            PlayerPrefs.SetInt("unlockedLevelCount", newLevelCount);
        }
    }

    /// <summary>
    /// Adds the stars just earned to the stored PlayerCoins total, saving it only while this
    /// level's passOnce flag is still 0.
    /// </summary>
    public void SetGameScore(int currentScore) {

        int scoreCoins = PlayerPrefs.GetInt("PlayerCoins");
        scoreCoins += newStarsForThisLevel;

        int checkPassOnceInt = PlayerPrefs.GetInt("passOnce_" +
            ALRORIOSingleton<SimulatorManager>.I.currentLevelName);

        if (checkPassOnceInt == 0) {
            PlayerPrefs.SetInt("PlayerCoins", scoreCoins);
        }
    }

    private IEnumerator EndGameDelayed(string status) {
        if (status == "Win") {
            // Audio sources with a Soundtracks component stay enabled; every other source is
            // disabled and every Rigidbody made kinematic, freezing the scene behind the result
            // canvas.
            AudioSource[] allSources = FindObjectsOfType<AudioSource>();
            foreach (AudioSource aS in allSources) {
                if (aS.GetComponent<Soundtracks>() == null) {
                    aS.enabled = false;
                }
            }

            Rigidbody[] allbodies = FindObjectsOfType<Rigidbody>();
            foreach (Rigidbody aR in allbodies) {
                aR.isKinematic = true;
            }
            MenuHandlerGameplay.Instance.EnableMenu(MenuHandlerGameplay.Instance.gamewinCanvas);

            // The total display is optional; when the win canvas has a DisplayTotal child, it
            // shows currentScore.
            if (MenuHandlerGameplay.Instance.gamewinCanvas.GetComponentInChildren<DisplayTotal>())
            {
                MenuHandlerGameplay.Instance.gamewinCanvas.GetComponentInChildren<DisplayTotal>().Display(currentScore);
            }

            yield return new WaitForSeconds(1f);
            Debug.Log("Delayed WIN");
        }
        else if (status == "Fail")
        {
            MenuHandlerGameplay.Instance.EnableMenu(MenuHandlerGameplay.Instance.gameoverCanvas);

            AudioSource[] allSources = FindObjectsOfType<AudioSource>();
            foreach (AudioSource aS in allSources) {
                if (aS.GetComponent<Soundtracks>() == null) {
                    aS.enabled = false;
                }
            }

            Rigidbody[] allbodies = FindObjectsOfType<Rigidbody>();
            foreach (Rigidbody aR in allbodies) {
                aR.isKinematic = true;
            }

            yield return new WaitForSeconds(1f);
            Debug.Log("Delayed FAIL");
        }
    }

    /// <summary>
    /// The one-second wait lets the result canvas appear before the interstitial is shown.
    /// </summary>
    private IEnumerator showInterstitialDelayed() {
        yield return new WaitForSeconds(1f);
        ALRORIOSingleton<AdManager>.I.DisplayInterstitial();
    }

    public void ProcessStarsData() {
        ProcessStarsScore();
    }


    /// <summary>
    /// Maps currentLevelScore onto the score thresholds read in Start: with 100, 200 and 300, a
    /// score of 250 gives 2 stars and 300 gives 3. If all thresholds are 0, any non-negative score
    /// gives 3. The result is saved only when it beats the stored stars, so a replay cannot lower
    /// it.
    /// </summary>
    void ProcessStarsScore() {
        if (currentLevelScore < oneStarScore) {
            newStarsForThisLevel = 0;
        }
        else if (currentLevelScore >= oneStarScore && currentLevelScore < twoStarsScore) {
            newStarsForThisLevel = 1;
        }
        else if (currentLevelScore >= twoStarsScore && currentLevelScore < threeStarsScore) {
            newStarsForThisLevel = 2;
        }
        else if (currentLevelScore >= threeStarsScore) {
            newStarsForThisLevel = 3;
        }
        Debug.Log("Giving " + newStarsForThisLevel + " stars for this level.");

        if (newStarsForThisLevel > currentStarsForThisLevel) {
            setNewStarsTime(newStarsForThisLevel);
        }
    }

    /// <summary>
    /// Both setters write the per-level key that Start reads into currentStarsForThisLevel.
    /// </summary>
    public void setNewStarsScore(int newStarsForThisLevel) {
        PlayerPrefs.SetInt(ALRORIOSingleton<SimulatorManager>.I.currentLevelName + "_currentLevelStars", newStarsForThisLevel);
    }


    public void setNewStarsTime(int newStarsForThisLevel) {
        PlayerPrefs.SetInt(ALRORIOSingleton<SimulatorManager>.I.currentLevelName + "_currentLevelStars", newStarsForThisLevel);
    }
}
