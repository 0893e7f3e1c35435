/*
 * Drives the example host line by line and checks the scripts' visible effects: running and
 * jumping, pickups and scene loads, the countdown, corruption stages, the kill zone, menu entries
 * and the item list. Each test gets a new instance whose constructor reloads Level1, but
 * Host.Start resets no other static state, such as Time.timeScale.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, through the example's scenes and typed lines; each test starts in a fresh Level1.
/// </summary>
public class GameTests
{
    public GameTests() => Host.Start();

    private static GameObject Player => GameObject.Find("Player");

    private static Vector2 Velocity => Player.GetComponent<Rigidbody2D>().velocity;

    private static Timer Timer => GameObject.Find("Canvas").GetComponent<Timer>();

    private static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// One Host.Do per line, so one frame each, or N frames for "wait N".
    /// </summary>
    private static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Host.Do(line);
    }

    private static void AssertGameOver()
    {
        Assert.True(Host.gameOverMenu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void MoveRunsTowardsItsDirectionSprintRunsFasterAndLeftFlips()
    {
        // Smoothed once a frame: half a second (movmentSmothing) in, the run is near 60% of its speed.
        Run("press Move 1", "wait 24");
        // Press and wait make 25 frames, 0.5 s; SmoothDamp at 2/0.5 = 4 per second reaches 1 −
        // 3e^−2 ≈ 0.59 of speed 3, about 1.78.
        Assert.InRange(Velocity.x, 1.6f, 2f);
        Run("wait 76");
        Assert.InRange(Velocity.x, 2.9f, 3.1f);
        Run("press Sprint", "wait 100");
        Assert.InRange(Velocity.x, 5.9f, 6.1f);
        Run("release Sprint", "press Move -1", "wait 50");
        Assert.True(Velocity.x < 0);
        Assert.True(Player.transform.localScale.x < 0);

        // Without airControl the velocity in the air is left as the jump took it.
        typeof(Movment).GetField("airControl", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Player.GetComponent<Movment>(), false);
        // Three frames take the player off the ground before the velocity is sampled.
        Run("press Move 1", "press Jump", "wait 3");
        float drift = Velocity.x;
        Run("wait 5");
        Assert.Equal(drift, Velocity.x, 3);
    }

    [Fact]
    public void JumpLiftsFromTheGroundOnlyAndReleasingEarlyHalvesIt()
    {
        Run("press Jump");
        // The jump sets 5 before the frame's physics step, which takes one step of gravity off it:
        // 5 − 9.81 × 0.02 = 4.8038.
        Assert.Equal(5f - 9.81f * 0.02f, Velocity.y, 3);
        Run("wait 10");
        float rising = Velocity.y;
        Run("press Jump");
        // In the air a second press changes nothing but gravity's step.
        Assert.Equal(rising - 9.81f * 0.02f, Velocity.y, 3);
        rising = Velocity.y;
        Run("release Jump");
        // Release while rising halves the upward speed before that frame's gravity.
        Assert.Equal(rising / 2 - 9.81f * 0.02f, Velocity.y, 3);
    }

    [Fact]
    public void PickupHidesEachItemInRangeAndAllThreeLoadVictory()
    {
        string[] pickups = { "gulerot", "bowl", "sopp", "Nextlevel" };
        // From x = 0 the nearest pickup, at x = 4, is out of reach.
        Run("press Pickup", "release Pickup");
        Assert.All(pickups, name => Assert.NotNull(GameObject.Find(name)));

        for (int i = 0; i < 3; i++)
        {
            Assert.Equal("Level1", Scene);
            // Onto the pickups at x 4, 7 and 10; collecting all three loads Victory.
            Player.transform.position = new Vector3(4 + 3 * i, 0, 0);
            Run("press Pickup", "release Pickup");
            Assert.Null(GameObject.Find(pickups[i]));
        }
        Assert.Equal("Victory", Scene);
    }

    [Fact]
    public void NextlevelLoadsLevel2()
    {
        // x = 13 is the Nextlevel pickup; the extra frame runs Level2 so its two-minute timer
        // shows 01:59.
        Player.transform.position = new Vector3(13, 0, 0);
        Run("press Pickup", "wait 1");
        Assert.Equal("Level2", Scene);
        Assert.Equal("01:59", GameObject.Find("Timer").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void CountdownShowsOnTheTimerAndRunningOutEndsTheGame()
    {
        var text = GameObject.Find("Timer").GetComponent<TextMeshProUGUI>();
        Assert.Equal("02:59", text.text);
        // 100 frames of 0.02 s take 2 s off, so 02:59 becomes 02:57.
        Run("wait 100");
        Assert.Equal("02:57", text.text);
        Timer.Reset();
        Run("wait 1");
        Assert.Equal("02:59", text.text);
        // 0.03 s runs out within two 0.02 s frames.
        Timer.curentTime = 0.03f;
        Run("wait 5");
        AssertGameOver();
        Assert.Equal("00:00", text.text);
    }

    [Fact]
    public void CharacterAndGroundCorruptInStagesAndDeadlyGroundEndsTheGame()
    {
        var animator = GameObject.Find("Sprite").GetComponent<Animator>();
        var ground = GameObject.FindGameObjectsWithTag("CollorChange");
        (float time, string character, string sprite)[] stages = { (100, "corupt1", "coruption1"), (80, "corupt1", "coruption2"), (40, "corupt2", "coruption3") };
        Assert.Equal("corupt0", animator.runtimeAnimatorController.name);
        Assert.All(ground, g => Assert.Equal("coruption0", g.GetComponent<SpriteRenderer>().sprite.name));
        // x = 5 stands on Ground0, which spans x 1 to 11.
        Player.transform.position = new Vector3(5, 0, 0);
        foreach (var (time, character, sprite) in stages)
        {
            // Setting the time left jumps straight to each stage within one frame.
            Timer.curentTime = time;
            Run("wait 1");
            Assert.Equal(character, animator.runtimeAnimatorController.name);
            Assert.All(ground, g => Assert.Equal(sprite, g.GetComponent<SpriteRenderer>().sprite.name));
        }
        Assert.All(ground, g => Assert.True(g.GetComponent<PolygonCollider2D>().isTrigger));
        AssertGameOver();

        // A level of two minutes starts at the second stage, through the first.
        Run("ChangeCeneToIndex 1", "wait 2");
        Assert.Equal("corupt1", GameObject.Find("Sprite").GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Equal("coruption1", GameObject.Find("Ground0").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void FallingIntoTheKillZoneEndsTheGame()
    {
        // Walks off SafePlatform's left edge at x = −5 and falls for about 5 s towards the kill
        // zone, whose top is y = −9.
        Run("press Move -1", "wait 250");
        Assert.True(Player.transform.position.y < -8);
        AssertGameOver();
    }

    [Fact]
    public void MenuEntriesChangeSceneRestartGoOnAndQuitResumingTime()
    {
        (string line, string scene)[] entries = { ("ChangeCeneToIndex 1", "Level2"), ("ChangeCeneToName Level1", "Level1"), ("NextLevel", "Level2"), ("RestartLevel", "Level2"), ("ChangeCeneToName Victory", "Victory") };
        foreach (var (line, scene) in entries)
        {
            // Stops time first, so each entry is seen to set timeScale back to 1.
            GameObject.Find("Canvas").GetComponent<PauseMenu>().GameOver();
            Run(line);
            Assert.Equal(scene, Scene);
            Assert.Equal(1f, Time.timeScale);
        }

        bool quit = false;
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        // Time is stopped again to see ExitGame restore it too.
        Time.timeScale = 0;
        Run("ExitGame");
        // Removed so the handler does not stay on the static event for later tests.
        Application.quitting -= quitting;
        Assert.True(quit);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ItemListHoldsItsNamesNoneCollected()
    {
        var itemList = GameObject.Find("EventSystem").GetComponent<ItemList>().itemList;
        // Assert.Equal compares the keys in order.
        Assert.Equal(new[] { "gulerot", "skål", "sopp", "suppe" }, itemList.Keys);
        Assert.DoesNotContain(true, itemList.Values);
    }
}
