/*
 * Each test builds loose objects or Level 1, lets start-up code run through Engine.Step or
 * StartLevel, then reads the manager's fields, HUD labels, canvases and PlayerPrefs. EndLevel
 * gives the win and fail tests one path: a set level score, a 40-point AddScore, then EndGame with
 * the status string. PlayerPrefs outlive Engine.Clear, which is how the replay test sees the first
 * win's stars.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level pick, GameManager's set-up, coins, rings, stars and the end of the level, the how-to
/// panel and the starting-position helper.
/// </summary>
public class LevelTests : SceneTest
{
    [Fact]
    public void SimulatorManagerActivatesOnlyTheSelectedLevel()
    {
        // The level to show is named in PlayerPrefs; one step lets the simulator manager switch
        // the other level off and keep the named one as current.
        var levels = new[] { new GameObject("Level 1"), new GameObject("Level 2") };
        new GameObject("Levels").AddComponent<SimpleLevelManager>().levels = levels;
        var simulator = new GameObject("SimulatorManager").AddComponent<SimulatorManager>();
        PlayerPrefs.SetString("SelectedLevelGameObjectName", "Level 2");

        Engine.Step(0.1f);

        Assert.False(levels[0].activeSelf);
        Assert.True(levels[1].activeSelf);
        Assert.Same(levels[1], simulator.currentLevelActive);
    }

    [Fact]
    public void GameManagerCountsTheLevelAndSetsUpTheHud()
    {
        PlayerPrefs.SetString("starTimesData_Level 1", "30,20,10");
        var level = StartLevel(l => {
            l.manager.passRingsForWin = false;
            // The set-up adds an Energy Coin and two cargo-area children that must not count, one
            // untagged and one tagged but inactive, so the cargo total stays at 2.
            Level.Child("Energy Coin", GameObject.Find("Collectable Objects").transform);
            var cargoObjects = GameObject.Find("CargoObjects").transform;
            Level.Child("Not Cargo", cargoObjects);
            var inactiveCargo = Level.Child("Inactive Cargo", cargoObjects).gameObject;
            inactiveCargo.tag = "CargoObject";
            inactiveCargo.SetActive(false);
        });
        var manager = level.manager;

        Assert.Equal((4, 1, 1), (manager.totalCoinObjectsInLevel, manager.totalEnergyObjects, manager.totalRingObjectsInLevel));
        Assert.Equal((2, 2), (manager.totalCargoObjects, manager.currentCargoObjects));
        Assert.Same(level.truck, manager.playerObject);
        Assert.Equal("0 / 4", level.menu.coinsNumberLabel.text);
        // With passRingsForWin off the ring counter's panel is hidden. Star scores come from the
        // key StartLevel writes, times from the key above, and the score starts at the three-star
        // mark of 300.
        Assert.False(level.menu.ringsNumberLabel.transform.parent.gameObject.activeSelf);
        Assert.Equal((100, 200, 300), (manager.oneStarScore, manager.twoStarsScore, manager.threeStarsScore));
        Assert.Equal((30, 20, 10), (manager.oneStarTime, manager.twoStarsTime, manager.threeStarsTime));
        Assert.Equal(300, manager.currentLevelScore);
    }

    [Fact]
    public void TakingTheLastCoinWinsUnlessCoinWinIsOff()
    {
        var level = StartLevel(l => l.manager.disableWinForCoins = true);

        // The label shows taken over total, so one coin of 3 reads "1 / 3".
        level.manager.DeductCoins();
        Assert.Equal("1 / 3", level.menu.coinsNumberLabel.text);
        level.manager.DeductCoins();
        level.manager.DeductCoins();
        Assert.False(level.menu.gamewinCanvas.activeSelf);

        // The remaining count stays at zero, so a later call still ends the game.
        level.manager.disableWinForCoins = false;
        level.manager.DeductCoins();
        Assert.Equal(0, level.manager.totalCoinObjects);
        Assert.True(level.menu.gamewinCanvas.activeSelf);
    }

    [Fact]
    public void PassingTheLastRingWins()
    {
        var level = StartLevel();

        // Level 1 holds one ring, so passing it fills the counter and wins at once.
        level.manager.DeductRings();

        Assert.Equal("1 / 1", level.menu.ringsNumberLabel.text);
        Assert.True(level.menu.gamewinCanvas.activeSelf);
    }

    /// <summary>
    /// The 40 from AddScore is what the win canvas shows but not what stars are judged on: a level
    /// score of 99 still earns none, though 139 would earn one.
    /// </summary>
    static Level EndLevel(string status, int levelScore)
    {
        var level = StartLevel();
        level.manager.currentLevelScore = levelScore;
        level.manager.AddScore(40);
        level.manager.EndGame(status);
        return level;
    }

    [Fact]
    public void AWinSavesTheStarsPaysAndUnlocksAndFreezesTheScene()
    {
        var music = Level.Add<AudioSource>("Music", null);
        music.gameObject.AddComponent<Soundtracks>();

        // 250 lies between 200 and 300, so 2 stars. The end sound is switched off while the Music
        // source stays on, every rigidbody goes kinematic and the car controller is disabled.
        var level = EndLevel("Win", 250);

        Assert.Equal(2, PlayerPrefs.GetInt("Level 1_currentLevelStars"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlockedLevelCount"));
        Assert.True(level.menu.gamewinCanvas.activeSelf);
        Assert.False(level.menu.gameplayCanvas.activeSelf);
        Assert.Equal("40", level.menu.gamewinCanvas.GetComponentInChildren<Text>().text);
        Assert.False(level.manager.endOfLevelSound.enabled);
        Assert.True(music.enabled);
        Assert.All(Object.FindObjectsOfType<Rigidbody>(), body => Assert.True(body.isKinematic));
        Assert.False(level.truck.GetComponent<RCCCarControllerV2>().enabled);
    }

    [Fact]
    public void ALaterWinWithFewerStarsKeepsTheBestAndPaysAndUnlocksNothing()
    {
        EndLevel("Win", 250);
        // The replay scores 150, worth 1 star, and finds the saved 2, so stars, coins and unlock
        // count all stay as the first win left them.
        Engine.Clear();

        var replay = EndLevel("Win", 150);

        Assert.Equal(2, replay.manager.currentStarsForThisLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("Level 1_currentLevelStars"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlockedLevelCount"));
    }

    /// <summary>
    /// Each threshold is inclusive: 100 earns one star and 300 three, while a point less stays a
    /// step lower.
    /// </summary>
    [Theory]
    [InlineData(99, 0)]
    [InlineData(100, 1)]
    [InlineData(299, 2)]
    [InlineData(300, 3)]
    public void StarsFollowTheLevelScoreThresholds(int levelScore, int stars)
    {
        var level = EndLevel("Win", levelScore);

        Assert.Equal(stars, level.manager.newStarsForThisLevel);
    }

    [Fact]
    public void AFailShowsTheGameOverCanvasAndSavesNothing()
    {
        // GetInt gives 0 for a key never written, so both zeros mean the fail saved nothing.
        var level = EndLevel("Fail", 250);

        Assert.True(level.menu.gameoverCanvas.activeSelf);
        Assert.False(level.menu.gamewinCanvas.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Level 1_currentLevelStars"));
        Assert.Equal(0, PlayerPrefs.GetInt("unlockedLevelCount"));
    }

    [Fact]
    public void HowToPanelFillsTheTextAndSavesIt()
    {
        PlayerPrefs.SetString("SelectedLevelGameObjectName", "Level 1");
        new GameObject("1").AddComponent<StarsManager>();
        var text = Level.Add<Text>("How To", null);
        var howTo = new GameObject("LevelHowTO").AddComponent<LevelHowTO>();
        howTo.howTo = text.gameObject;

        // With Level 1 selected the panel writes its help text and stores the same string under
        // SelectedLevelHowToText.
        howTo.GetLevelsData();

        Assert.StartsWith("Reach the end of level!", text.text);
        Assert.Equal(text.text, PlayerPrefs.GetString("SelectedLevelHowToText"));
    }

    [Fact]
    public void StartingPositionHelperHidesItsCube()
    {
        var helper = new GameObject("Start Helper").AddComponent<StartingPosHelper>();
        helper.helpCube = new GameObject("Help Cube");

        Engine.Step(0.1f);

        Assert.False(helper.helpCube.activeSelf);
    }
}
