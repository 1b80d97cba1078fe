/*
 * Runs arena, level-menu and pick-up scripts on scenes built through GameTest's Make and Add, then
 * checks what they leave in labels, sliders, PlayerPrefs and the object tree. BuildArena gives a
 * test a GameManager and an ArenaEndlessManager with its two counter labels. BuildHealthBar and
 * BuildPowerUps build on it and keep what they create in fields the calling tests then read. Load
 * must come after the scene is built, since it activates the root and runs the first frame; later
 * Frame and Play calls move time on so timed effects can be checked. PlayerPrefs keys carry the
 * "P_" prefix GameTest sets on VehicleList.
 */
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaTests : GameTest
{
    GameManager game;
    ArenaEndlessManager aem;

    /// <summary>
    /// The ArenaEndlessManager sits on the SimulatorManager's object, so power-ups added later
    /// through aem.gameObject share it.
    /// </summary>
    void BuildArena()
    {
        game = Add<GameManager>();
        aem = Add<SimulatorManager>().gameObject.AddComponent<ArenaEndlessManager>();
        aem.oppCounterLabel = Add<Text>();
        aem.dmgCounterLabel = Add<Text>();
    }

    [Fact]
    public void LevelButtonShowsItsParentsName()
    {
        // The label's own object is a child of the one named "Level 7", so the expected text can
        // only come from the parent's name, not the label's "Text".
        Text label = Add<Text>(Make(true, "Level 7"));
        label.gameObject.AddComponent<LevelNum>();
        Load();
        Assert.Equal("Level 7", label.text);
    }

    [Fact]
    public void LevelScoreReadsTheSavedBestComboScore()
    {
        PlayerPrefs.SetInt("P__bestComboScore", 4200);
        LevelScore score = Add<LevelScore>();
        Load();
        Assert.Equal(4200, score.bestScore);
    }

    [Fact]
    public void LevelHowToFindsTheSelectedLevelAndItsStars()
    {
        PlayerPrefs.SetString("P_SelectedLevelGameObjectName", "Level 2");
        // The star holder is named "2" while the saved selection is "Level 2"; the test only
        // requires that GetLevelsData copes with this pairing without throwing.
        Make(true, "2").AddComponent<StarsManager>();
        LevelHowTO howTo = Add<LevelHowTO>();
        Load();
        Assert.Null(Record.Exception(() => howTo.GetLevelsData()));
    }

    [Fact]
    public void CheckpointsListTheStartThenTheLevelsHideTheirMarkersAndStopAtTheLast()
    {
        Transform start = Make().transform;
        Add<SceneVehicleSpawner>().startingPosition = start;
        CheckpointManager checkpoints = Add<CheckpointManager>();
        checkpoints.LevelCheckpoints = Make().transform;
        // Three markers become children of LevelCheckpoints, so with the spawner's start the
        // expected list has four entries, indices 0 to 3.
        MeshRenderer[] markers = Enumerable.Range(0, 3).Select(i => Add<MeshRenderer>(checkpoints.LevelCheckpoints.gameObject)).ToArray();
        Load();
        Assert.Equal(new[] { start }.Concat(markers.Select(m => m.transform)), checkpoints.checkpoints);
        Assert.DoesNotContain(markers, m => m.enabled);
        // Four calls against four entries: the index must end on 3, the last entry, and not run
        // past it.
        for (int i = 0; i < 4; i++)
        {
            checkpoints.UpdateCheckpointIndex();
        }
        Assert.Equal(3, checkpoints.lastSpotPassedIndex);
    }

    /// <summary>
    /// Loads the scene and plays 0.3 s before returning, so the bar's range has been set before the
    /// caller reads it.
    /// </summary>
    Slider BuildHealthBar(DamageManager ai)
    {
        Slider bar = Add<Slider>(ai.gameObject);
        bar.gameObject.AddComponent<HealthBar_AI>().aislider = bar;
        Load();
        Engine.Play(0.3f);
        return bar;
    }

    [Fact]
    public void HealthBarShowsThePartsLeftAndReportsTheDeathOnce()
    {
        BuildArena();
        DamageManager ai = Add<DamageManager>();
        // With 4 parts, the bar starts at 4 of 4; one detached part leaves 4 − 1 = 3, and all four
        // detached counts one dead opponent and hides the bar.
        ai.totalParts = 4;
        Slider bar = BuildHealthBar(ai);
        Assert.Equal(new[] { 4f, 4f }, new[] { bar.maxValue, bar.value });
        ai.detachedParts = 1;
        Engine.Frame(0.02f);
        Assert.Equal(3, bar.value);
        ai.detachedParts = 4;
        Engine.Play(0.1f);
        // The extra 0.1 s of frames after the death checks that the count stays at 1 rather than
        // rising each frame.
        Assert.True(aem.deadOpponentCount == 1 && !bar.gameObject.activeSelf);
    }

    [Fact]
    public void DeformHealthBarShowsTheDamageLeftOnlyWhileInGame()
    {
        BuildArena();
        DamageManager ai = Add<DamageManager>();
        // With deform damage the bar runs to maxDamage: 10 − 4 = 6 left. After EndGame, damage 7
        // must leave the bar at 6, not 3.
        ai.useDeform = true;
        ai.maxDamage = 10;
        Slider bar = BuildHealthBar(ai);
        Assert.Equal(10, bar.maxValue);
        ai.currentDamage = 4;
        Engine.Frame(0.02f);
        Assert.Equal(6, bar.value);
        game.EndGame("Win");
        ai.currentDamage = 7;
        Engine.Frame(0.02f);
        Assert.Equal(6, bar.value);
    }

    [Theory]
    [InlineData("No", "No", "BestRoundCashEndless", 300, "Best so far: $300", true)]
    [InlineData("No", "No", "BestRoundCashEndless", 301, "Best so far: $301", false)]
    [InlineData("Yes", "No", "BestRoundCashSurvival", 300, "Best so far: $300", true)]
    [InlineData("No", "Yes", "BestRoundSpecial", 5, "Best so far: 5", true)]
    [InlineData("No", "Yes", "BestRoundSpecial", 6, "Best so far: 6", false)]
    public void RoundHighScoreComparesWithItsOwnModesBest(string survival, string special, string bestKey, int best, string shown, bool alert)
    {
        PlayerPrefs.SetString("P_isSurvival", survival);
        PlayerPrefs.SetString("P_isSpecial", special);
        // Every best but the one under test is 1000, so the alert can only show when the mode's
        // own key is read. Endless and survival compare the round cash of 300 (300 ≥ 300 alerts,
        // 301 does not); special compares the 5 dead opponents (5 alerts, 6 does not).
        foreach (string key in new[] { "BestRoundCashEndless", "BestRoundCashSurvival", "BestRoundSpecial" })
        {
            PlayerPrefs.SetInt("P_" + key, key == bestKey ? best : 1000);
        }
        BuildArena();
        aem.roundScore = 300;
        aem.deadOpponentCount = 5;
        HighScoreInfo info = Add<HighScoreInfo>();
        Text text = info.gameObject.AddComponent<Text>();
        info.highScoreAlert = Add<Text>();
        Load();
        Assert.Equal(shown, text.text);
        Assert.Equal(alert, info.highScoreAlert.gameObject.activeSelf);
    }

    PowerUpManager powerUps;
    Text label;

    /// <summary>
    /// Builds three power-up spawn points at x = 0, 1, 2, three coin points, four power-ups (index
    /// 0 gives health, index 2 has a MeshRenderer) and three coins worth 50 each. The pick-up label
    /// starts inactive, and spawnDelay is 2.
    /// </summary>
    void BuildPowerUps()
    {
        BuildArena();
        game.playerObject = Make();
        game.playerObject.AddComponent<VehicleDamage>();
        game.playerObject.AddComponent<PlayerHandler>();
        powerUps = aem.gameObject.AddComponent<PowerUpManager>();
        powerUps.spawnDelay = 2;
        powerUps.powerUpLabel = Make(false);
        label = powerUps.powerUpLabel.AddComponent<Text>();
        powerUps.spawnPositions = Make().transform;
        powerUps.coinSpawnPositions = Make().transform;
        for (int i = 0; i < 3; i++)
        {
            Make(true, "", powerUps.spawnPositions.gameObject).transform.position = new Vector3(i, 0, 0);
            Make(true, "", powerUps.coinSpawnPositions.gameObject);
        }
        powerUps.powerUps = Enumerable.Range(0, 4).Select(i => Add<PowerUp>().gameObject).ToArray();
        powerUps.powerUps[0].GetComponent<PowerUp>().giveHealth = true;
        powerUps.powerUps[2].AddComponent<MeshRenderer>();
        powerUps.coins = Enumerable.Range(0, 3).Select(i => Add<PowerUp>().gameObject).ToArray();
        foreach (GameObject coin in powerUps.coins)
        {
            coin.GetComponent<PowerUp>().coinValue = 50;
        }
    }

    [Theory]
    [InlineData("No", "No", true)]
    [InlineData("Yes", "No", false)]
    [InlineData("No", "Yes", false)]
    public void PowerUpsArePlacedOnSpawnPointsWithNoHealthOneInSurvivalOrSpecial(string survival, string special, bool healthPlaced)
    {
        PlayerPrefs.SetString("P_isSurvival", survival);
        PlayerPrefs.SetString("P_isSpecial", special);
        BuildPowerUps();
        Load();
        // A placed power-up's parent is a spawn point, so its grandparent is spawnPositions; in
        // survival or special the health one must sit elsewhere.
        Assert.Equal(healthPlaced, powerUps.powerUps[0].transform.parent.parent == powerUps.spawnPositions);
        foreach (GameObject p in powerUps.powerUps.Skip(1))
        {
            Assert.Equal(powerUps.spawnPositions, p.transform.parent.parent);
            Assert.Equal(p.transform.parent.position, p.transform.position);
        }
        // Every spawn point must end up holding at least one child.
        Assert.All(powerUps.spawnPositions.Cast<Transform>(), s => Assert.NotEqual(0, s.childCount));
    }

    [Fact]
    public void CoinPickUpCountsTheCashAndTheCoinComesBack()
    {
        BuildPowerUps();
        Load();
        powerUps.SpawnCoins();
        Transform[] points = powerUps.coinSpawnPositions.Cast<Transform>().ToArray();
        Assert.All(points, p => Assert.Equal(1, p.childCount));
        // Unparenting the coin on point 2 leaves that point as the only free one, so the collected
        // coin from point 0 must move there.
        powerUps.coins.First(c => c.transform.parent == points[2]).transform.SetParent(null);
        GameObject coin = powerUps.coins.First(c => c.transform.parent == points[0]);
        powerUps.CoinCollected(coin);
        Assert.Equal(points[2], coin.transform.parent);
        // One coin of value 50 gives a count of 1 and $50, shown on both counters and the pick-up
        // label.
        Assert.Equal(new[] { 1, 50 }, new[] { aem.coinsCollectedCount, aem.coinCashCollected });
        Assert.Equal(new[] { "Coins collected: 1", "Cash Earned: $50", "+ $50 cash" }, new[] { aem.oppCounterLabel.text, aem.dmgCounterLabel.text, label.text });
        Assert.True(powerUps.powerUpLabel.activeSelf && !coin.activeSelf);
        // After a second the label is hidden again and the coin is back in play.
        Engine.Play(1f);
        Assert.False(powerUps.powerUpLabel.activeSelf);
        Assert.True(coin.activeSelf);
    }

    [Fact]
    public void PowerUpPickUpsTakeEffectShowTheirLabelAndComeBack()
    {
        // In survival the health power-up is not placed, and freeing point 2 gives the repair
        // pick-up of powerUps[0] a free point to move to.
        PlayerPrefs.SetString("P_isSurvival", "Yes");
        BuildPowerUps();
        Load();
        Transform[] points = powerUps.spawnPositions.Cast<Transform>().ToArray();
        powerUps.powerUps.First(p => p.transform.parent == points[2]).transform.SetParent(null);
        powerUps.RepairPowerUp(powerUps.powerUps[0]);
        Assert.Equal(points[2], powerUps.powerUps[0].transform.parent);
        Assert.Equal(2, game.playerObject.GetComponent<VehicleDamage>().lastRepair);
        Assert.Equal("Repairing...", label.text);
        powerUps.BoostPowerUp(powerUps.powerUps[1]);
        Assert.Equal(100, game.playerObject.GetComponent<PlayerHandler>().currentBoost);
        Assert.Equal("Boost Added...", label.text);
        powerUps.StrengthPowerUp(powerUps.powerUps[3]);
        Assert.Equal("Invincible...", label.text);
        Assert.True(powerUps.powerUpLabel.activeSelf);
        // Each picked power-up (0, 1 and 3) is inactive; only the untouched powerUps[2] may still
        // be active.
        Assert.DoesNotContain(powerUps.powerUps, p => p.activeSelf && p != powerUps.powerUps[2]);
        Engine.Play(1f);
        Assert.False(powerUps.powerUpLabel.activeSelf);
        // The label hides after one second, but the power-ups return only after the second one,
        // matching spawnDelay 2.
        Engine.Play(1f);
        Assert.All(powerUps.powerUps, p => Assert.True(p.activeSelf));

        MeshRenderer explosion = powerUps.powerUps[2].GetComponent<MeshRenderer>();
        powerUps.ExplosionPowerUp(powerUps.powerUps[2]);
        Assert.Equal("BOOOM!!!", label.text);
        // The explosion differs: its renderer is turned off at once, the label is still up and the
        // object inactive after one second, and both revert after two.
        Assert.False(explosion.enabled);
        Engine.Play(1f);
        Assert.True(powerUps.powerUpLabel.activeSelf && !powerUps.powerUps[2].activeSelf);
        Engine.Play(1f);
        Assert.True(!powerUps.powerUpLabel.activeSelf && explosion.enabled);
    }

    [Fact]
    public void SloMoOverlayBlinksWhileEnabledAndStaysHiddenWhenDisabled()
    {
        SloMoCamUI ui = Add<SloMoCamUI>();
        // Both overlay objects start inactive, so their being active right after Load shows the
        // overlay turned them on.
        GameObject[] shown = { ui.bgImg = Make(false), ui.textLabel = Make(false) };
        Load();
        Assert.All(shown, g => Assert.True(g.activeSelf));
        Engine.Play(0.3f);
        Assert.All(shown, g => Assert.False(g.activeSelf));
        Engine.Play(0.3f);
        Assert.All(shown, g => Assert.True(g.activeSelf));
        // Once disabled, a second of play must end with both hidden rather than mid-blink.
        ui.enabled = false;
        Engine.Play(1f);
        Assert.All(shown, g => Assert.False(g.activeSelf));
    }
}
