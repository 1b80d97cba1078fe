// The start: does the engine's part and no more. It builds the main menu, a multiplayer scene and
// the arena from the game's classes as their scenes would, plays frames, presses the buttons as the
// UI would and prints what happens.
using System;
using System.Linq;
using EVP;
using Prime31;
using UnityEngine;
using UnityEngine.UI;

// A scene's objects are built inactive below its root, fields set, then activated together.
GameObject Make(string name, GameObject parent, bool active = true)
{
    GameObject go = new GameObject(name);
    go.transform.SetParent(parent.transform);
    // Engine.Switch descends only into children whose activeSelf is true, so an object made with
    // active false stays off, along with everything below it, when its scene root is switched on.
    go.SetActive(active);
    return go;
}
T Add<T>(string name, GameObject parent) where T : Component, new()
{
    return Make(name, parent).AddComponent<T>();
}
GameObject Scene(string name)
{
    GameObject root = new GameObject(name);
    root.SetActive(false);
    // Every scene gets a VehicleList with the "Arena_" prefix, because ArenaEndlessManager and
    // AdManager build their PlayerPrefs keys from VehicleList.Instance.getPrefsPrefix(); keys read
    // back below, such as "Arena_isSurvival", are that prefix plus a name.
    Add<VehicleList>("VehicleList", root).prefsPrefix = "Arena_";
    return root;
}
void Job(string text)
{
    // A blank line and then "== " with the text set each job's output apart from the log lines its
    // calls print.
    Console.WriteLine();
    Console.WriteLine("== " + text);
}
string Shown(params GameObject[] objects)
{
    // Only objects with activeSelf true are named, in the order passed: with three objects of
    // which only the second is on, the result is just that name; with none on, it is an empty
    // string.
    return string.Join(", ", objects.Where(g => g.activeSelf).Select(g => g.name));
}

// The store console's products, and a best score saved by an earlier game.
GoogleIAB.products["coins_small"] = "$0.99";
// GoogleIABManager.AnswerQuery lists only the skus found in this dictionary, each with the price
// given here.
GoogleIAB.products["coins_big"] = "$4.99";
PlayerPrefs.SetInt("Arena__bestComboScore", 4200);
PlayerPrefs.SetInt("Arena_BestRoundCashEndless", 250);

Job("Main menu scene loads");
GameObject menu = Scene("MainMenu");
Add<AdManager>("AdManager", menu);
AnalyticsManager analytics = Add<AnalyticsManager>("Analytics", menu);
analytics.googleAnalytics = analytics.gameObject.AddComponent<GoogleAnalyticsV4>();
GPGSActions gpgs = Add<GPGSActions>("GPGS", menu);
gpgs.gameObject.AddComponent<MP_GameManager>();
gpgs.lead_ID = "best_combo";
CheckLoggedUI check = Add<CheckLoggedUI>("CheckLogged", menu);
check.currentMenu = Make("Play menu", menu);
check.nextMenu = Make("Multiplayer menu", menu, false);
check.notLoggedMenu = Make("Not logged menu", menu, false);
MPLevelManager levels = Add<MPLevelManager>("Levels", menu);
levels.leaderboardIds = new[] { "level_1", "level_2" };
levels.selectedLevelIndex = 1;
MenuHandlerMainMenu menus = Add<MenuHandlerMainMenu>("Menus", menu);
menus.entranceMenu = menus.currentMenu = Make("Entrance menu", menu);
menus.getCoinsMenuDone = Make("Coins done menu", menu, false);
menus.getCoinsMenuError = Make("Coins error menu", menu, false);
menus.showroom = Make("Showroom", menu);
menus.upgradeRoom = Make("Upgrade room", menu, false);
menus.customizeRoom = Make("Customize room", menu, false);
BillingHandler shop = Add<BillingHandler>("Shop", menu);
shop.billingPublicKey = "shop-public-key";
shop.skus = new[] { "coins_big", "coins_small" };
shop.rewards = new[] { 600, 100 };
shop.buyButtons = new[] { Make("Buy big", menu), Make("Buy small", menu) };
shop.priceLabel = new[] { Add<Text>("Price 1", menu), Add<Text>("Price 2", menu) };
Text levelLabel = Add<Text>("Label", Make("Level 2", menu));
levelLabel.gameObject.AddComponent<LevelNum>();
LevelScore levelScore = Add<LevelScore>("Level score", menu);
Make("2", menu).AddComponent<StarsManager>();
LevelHowTO howTo = Add<LevelHowTO>("How to", menu);
menu.SetActive(true);
// One frame gives every script of the menu scene its Start and then one Update, so the buttons
// printed next show the state before the longer wait below.
Engine.Frame(0.02f);
Console.WriteLine("buy buttons shown: [" + Shown(shop.buyButtons) + "]");

Job("2. Level button label");
Console.WriteLine("label: " + levelLabel.text);

Job("3. Level best score");
Console.WriteLine("best score: " + levelScore.bestScore);

Job("10. Analytics");
analytics.Init();
analytics.OnLevelWin();
analytics.OnLap(3);
analytics.OnMenuEnable("Shop");

Job("15. Coin shop: billing answers, prices after 1 s");
Engine.Play(1.1f);
Console.WriteLine("billing supported: " + shop.isBillingSupported + "; buy buttons shown: [" + Shown(shop.buyButtons) + "]; prices: " + string.Join(", ", shop.priceLabel.Select(t => t.text)));
// Index 0 picks the first entries of the shop's arrays: "coins_big" with reward 600 and the "Buy
// big" button. GoogleIABManager.payNextPurchase is never set in this program, so a purchase passed
// to GoogleIAB.purchaseProduct fails as "unpaid" when its answer arrives a frame later.
shop.BuySkuByIndex(0);
// This frame lets that delayed answer run before the menu is printed.
Engine.Frame(0.02f);
Console.WriteLine("after buying " + shop.purchasedSku + " (unpaid): menu shown: " + menus.currentMenu.name);
shop.SetBackToMenu(menus.entranceMenu);
shop.SetBackToRoom("Upgrade");
shop.BackToLastRoom();
Console.WriteLine("back to last room: menu " + menus.currentMenu.name + ", rooms shown: [" + Shown(menus.showroom, menus.upgradeRoom, menus.customizeRoom) + "]");

Job("11. Sign-in check");
check.CheckSignStatusAndLoadMenu();
Console.WriteLine("menus shown: [" + Shown(check.currentMenu, check.nextMenu, check.notLoggedMenu) + "]");
gpgs.AuthUser();
// These two lines put the menus back as they were built, with the Play menu on and the Not logged
// menu off, so the second check starts from the same state as the first, this time after AuthUser.
check.notLoggedMenu.SetActive(false);
check.currentMenu.SetActive(true);
check.CheckSignStatusAndLoadMenu();
Console.WriteLine("menus shown: [" + Shown(check.currentMenu, check.nextMenu, check.notLoggedMenu) + "]");

Job("12. Leaderboards and share");
// PlayGameServices keeps each board's scores in memory for the whole run, and its show and load
// calls log them highest first, so the boards printed below hold only what was submitted since the
// program started.
gpgs.SubmitLeaderboardScore(4200);
gpgs.SubmitScoreForLeaderboard("level_2", 95);
levels.ShowLeaderboardForSelectedLevelIndex();
levels.ShowLeaderboardForEndless("best_combo");
gpgs.ShowLeaderboards();
gpgs.LoadScoresForLeaderboard("level_2");
gpgs.ShowShare("http://localhost/share");

Job("14. Game modes: each start asks for an ad and its scene 1.4 s later");
// This first start gets no frames of its own: its delayed steps play out in the loop's first 1.5 s
// wait, alongside those of the endless time trial started straight after it.
levels.StartTimeTrialForSelectedLevelIndex();
Action[] starts =
{
    levels.StartTimeTrialEndlessForSelectedLevelIndex, levels.StartFreeForSelectedLevelIndex, levels.StartRaceForSelectedLevelIndex,
    levels.StartSpeedForSelectedLevelIndex, levels.StartCrashForSelectedLevelIndex, levels.StartArenaForSelectedLevelIndex,
    () => levels.StartArenaSurvival("GameSceneSP_ArenaSurvival"), () => levels.StartArenaSpecial("GameSceneSP_ArenaSpecial"),
    () => levels.StartArenaEndlessForSelectedLevelIndex("GameSceneSP_ArenaEndless"),
};
foreach (Action start in starts)
{
    start();
    // 1.5 s is 75 frames of 0.02 s, longer than the 1.4 s the job title names, so each start's
    // delayed request falls inside its own wait.
    Engine.Play(1.5f);
}
// The printed prefs are those left by the last start that wrote them; PlayerPrefs.GetString gives
// an empty string for a key that was never set or was set with SetInt.
Console.WriteLine("prefs: SceneIndex " + PlayerPrefs.GetString("Arena_SceneIndex") + ", isSurvival " + PlayerPrefs.GetString("Arena_isSurvival") + ", isSpecial " + PlayerPrefs.GetString("Arena_isSpecial"));

Job("13. Multiplayer match");
levels.StartMuliplayerForSelectedLevelIndex();
Console.WriteLine("prefs: SceneIndex " + PlayerPrefs.GetString("Arena_SceneIndex") + ", SelectedLevelGameObjectName " + PlayerPrefs.GetString("Arena_SelectedLevelGameObjectName"));
Engine.Frame(0.02f);
Engine.Frame(0.02f);

Job("8. Level how-to");
// Called after the multiplayer start, so the "Arena_SelectedLevelGameObjectName" pref printed
// below has already been written.
howTo.GetLevelsData();
Console.WriteLine("found the level object of " + PlayerPrefs.GetString("Arena_SelectedLevelGameObjectName") + " and its StarsManager");

Job("13. Multiplayer match: GameSceneMP loads");
// The menu scene is destroyed before the next root is built, as a scene load would drop it, so
// FindObjectOfType lookups such as VehicleList.Instance have the new scene's objects to find.
UnityEngine.Object.Destroy(menu);
GameObject mp = Scene("GameSceneMP");
gpgs = Add<GPGSActions>("GPGS", mp);
MP_GameManager mpGame = gpgs.gameObject.AddComponent<MP_GameManager>();
GameManager game = Add<GameManager>("GameManager", mp);
mp.SetActive(true);
// Two seconds, or 100 frames, give GameManager its Start, which sets inGame. They also give any
// quick match started meanwhile time to connect: GPGMultiplayer connects on a later frame and
// names the player "p_" plus the number of rooms connected so far in this run, "p_1" for the
// first.
Engine.Play(2f);
Console.WriteLine("participant: " + gpgs.GetCurrentParticipantId() + "; in game: " + game.inGame);
gpgs.SendTransformUnreliable("T", 1, 0, 2.5f, 0, 90, 0, 10, 0, 0, 0.2f, 1, 0, true, 3);
gpgs.SendInputUnreliable(0.5f, 1, 0);
gpgs.SendPositionUnreliable(true);
gpgs.SendCarIdReliable(2);
// DeliverMessage raises the received-message event at once, passing the text as UTF-8 bytes with
// no frame in between, so its effects can be printed straight after.
GPGMultiplayerManager.DeliverMessage("p_opponent", "PlayerQuit");
Console.WriteLine("received PlayerQuit: game over " + gpgs._isGameOver + ", disconnectQuit " + mpGame.disconnectQuit + ", at " + gpgs._lastMessageTime.ToString("F2") + " s");
gpgs.QuitMatch();
// Plugin answers queued through PluginCallbacks.Later, such as the left-room event from
// GPGMultiplayer.leaveRoom, run only in a frame's coroutine pass, which is why a frame is played
// before inGame is read.
Engine.Frame(0.02f);
Console.WriteLine("after QuitMatch: in game " + game.inGame);

Job("Arena scene loads (arena endless)");
UnityEngine.Object.Destroy(mp);
// This must be written before the arena root is switched on, since ArenaEndlessManager reads it in
// Awake and takes only "Yes" as true. "No" gives a non-survival arena, while "Arena_isSpecial"
// keeps whatever the earlier starts wrote.
PlayerPrefs.SetString("Arena_isSurvival", "No");
GameObject arena = Scene("GameSceneSP_ArenaEndless");
game = Add<GameManager>("GameManager", arena);
game.playerObject = Make("Player", arena);
game.playerObject.AddComponent<VehicleDamage>();
PlayerHandler player = game.playerObject.AddComponent<PlayerHandler>();
Add<SceneVehicleSpawner>("Spawner", arena).startingPosition = Make("Start", arena).transform;
GameObject simulator = Make("Simulator", arena);
simulator.AddComponent<SimulatorManager>();
ArenaEndlessManager aem = simulator.AddComponent<ArenaEndlessManager>();
aem.oppCounterLabel = Add<Text>("Opponents label", arena);
aem.dmgCounterLabel = Add<Text>("Damage label", arena);
// 300 is above the 250 saved at the start under "Arena_BestRoundCashEndless".
aem.roundScore = 300;
PowerUpManager powerUps = simulator.AddComponent<PowerUpManager>();
powerUps.spawnDelay = 3;
powerUps.powerUpLabel = Make("Power-up label", arena, false);
Text powerUpText = powerUps.powerUpLabel.AddComponent<Text>();
powerUps.spawnPositions = Make("Spawn points", arena).transform;
powerUps.coinSpawnPositions = Make("Coin points", arena).transform;
for (int i = 1; i <= 3; i++)
{
    Make("Spawn " + i, powerUps.spawnPositions.gameObject);
    Make("Coin point " + i, powerUps.coinSpawnPositions.gameObject);
}
string[] kinds = { "Repair", "Boost", "Explosion", "Strength" };
// The power-ups are built in the order of kinds, so index 0 is Repair, 1 Boost, 2 Explosion and 3
// Strength, and these are the indices the pickups below pass.
powerUps.powerUps = kinds.Select(k => Add<PowerUp>(k, arena).gameObject).ToArray();
powerUps.powerUps[0].GetComponent<PowerUp>().giveHealth = true;
powerUps.powerUps[2].AddComponent<MeshRenderer>();
powerUps.coins = new[] { Add<PowerUp>("Coin A", arena).gameObject, Add<PowerUp>("Coin B", arena).gameObject };
// Coin A is worth 50; Coin B keeps the int default of 0.
powerUps.coins[0].GetComponent<PowerUp>().coinValue = 50;
CheckpointManager checkpoints = Add<CheckpointManager>("Checkpoints", arena);
checkpoints.LevelCheckpoints = Make("Level checkpoints", arena).transform;
for (int i = 1; i <= 3; i++)
{
    // The checkpoint print counts markers by reading each checkpoint's MeshRenderer, so every
    // checkpoint object gets one.
    Make("Checkpoint " + i, checkpoints.LevelCheckpoints.gameObject).AddComponent<MeshRenderer>();
}
DamageManager ai = Add<DamageManager>("AI car", arena);
// With useDeform left false, DamageManager marks the car dead once detachedParts reaches this
// count: 1 of 4 leaves it alive, and 4 of 4 sets isDead.
ai.totalParts = 4;
Slider aiSlider = Add<Slider>("Health bar", ai.gameObject);
aiSlider.gameObject.AddComponent<HealthBar_AI>().aislider = aiSlider;
HighScoreInfo highScore = Add<HighScoreInfo>("High score", arena);
Text highScoreText = highScore.gameObject.AddComponent<Text>();
highScore.highScoreAlert = Add<Text>("High score alert", arena);
SloMoCamUI sloMo = Make("SloMo", arena, false).AddComponent<SloMoCamUI>();
sloMo.bgImg = Make("SloMo image", arena);
sloMo.textLabel = Make("SloMo text", arena);
// Switching the root on wakes every script below it, running Awake and then OnEnable; the frame
// after gives each script its Start and a first Update.
arena.SetActive(true);
Engine.Frame(0.02f);

Job("4. Checkpoints");
Console.WriteLine("checkpoints: " + string.Join(", ", checkpoints.checkpoints.Select(t => t.name)) + "; markers shown: " + checkpoints.checkpoints.Skip(1).Count(t => t.GetComponent<MeshRenderer>().enabled));
// Five passes are made against three checkpoint objects, so the print shows where the index stands
// after going past the count.
for (int i = 0; i < 5; i++)
{
    checkpoints.UpdateCheckpointIndex();
}
Console.WriteLine("after passing 5: index " + checkpoints.lastSpotPassedIndex + " of " + checkpoints.totalCheckPoints);

Job("6. Round high score");
Console.WriteLine(highScoreText.text + " / alert shown: " + highScore.highScoreAlert.gameObject.activeSelf + " " + highScore.highScoreAlert.text);

Job("7. Power-ups and coins");
Console.WriteLine("power-ups at: " + string.Join(", ", powerUps.powerUps.Select(p => p.name + " on " + p.transform.parent.name)));
powerUps.SpawnCoins();
Console.WriteLine("coins at: " + string.Join(", ", powerUps.coins.Select(c => c.name + " on " + c.transform.parent.name)));
powerUps.CoinCollected(powerUps.coins[0]);
Console.WriteLine("coin: " + aem.oppCounterLabel.text + " / " + aem.dmgCounterLabel.text + " / " + powerUpText.text + "; coin shown " + powerUps.coins[0].activeSelf);
// 3 s is 150 frames, the same length as the power-up manager's spawnDelay set above.
Engine.Play(3f);
Console.WriteLine("3 s later: label shown " + powerUps.powerUpLabel.activeSelf + ", coin shown " + powerUps.coins[0].activeSelf + " on " + powerUps.coins[0].transform.parent.name);
powerUps.RepairPowerUp(powerUps.powerUps[0]);
Console.WriteLine("repair: " + powerUpText.text);
powerUps.BoostPowerUp(powerUps.powerUps[1]);
Console.WriteLine("boost: " + powerUpText.text + " (boost " + player.currentBoost + ")");
powerUps.ExplosionPowerUp(powerUps.powerUps[2]);
Engine.Play(1f);
Console.WriteLine("explosion: " + powerUpText.text);
powerUps.StrengthPowerUp(powerUps.powerUps[3]);
Console.WriteLine("strength: " + powerUpText.text);
Engine.Play(4f);
Console.WriteLine("4 s later: label shown " + powerUps.powerUpLabel.activeSelf + ", power-ups shown [" + Shown(powerUps.powerUps) + "]");

Job("5. AI health bar");
Console.WriteLine("bar: " + aiSlider.value + " of " + aiSlider.maxValue);
ai.detachedParts = 1;
Engine.Frame(0.02f);
Console.WriteLine("one part off: " + aiSlider.value + " of " + aiSlider.maxValue);
ai.detachedParts = 4;
// The first frame's DamageManager Update sets isDead; scripts updated earlier in that frame see it
// only in the second frame's Update.
Engine.Frame(0.02f);
Engine.Frame(0.02f);
Console.WriteLine("all parts off: dead opponents " + aem.deadOpponentCount + ", bar shown " + aiSlider.gameObject.activeSelf);

Job("9. Slow-motion overlay");
sloMo.gameObject.SetActive(true);
Console.WriteLine("shown: [" + Shown(sloMo.bgImg, sloMo.textLabel) + "]");
// 0.32 s runs 16 frames and the next 0.3 s runs 15 more, about 0.3 s and 0.6 s after the overlay
// was switched on.
Engine.Play(0.32f);
Console.WriteLine("0.3 s: [" + Shown(sloMo.bgImg, sloMo.textLabel) + "]");
Engine.Play(0.3f);
Console.WriteLine("0.6 s: [" + Shown(sloMo.bgImg, sloMo.textLabel) + "]");
// Disabling stops the script's Update calls in Engine.Frame, but Frame steps coroutines without
// checking enabled, so any coroutine the script started keeps running.
sloMo.enabled = false;
Engine.Play(1f);
Console.WriteLine("disabled, 1 s later: [" + Shown(sloMo.bgImg, sloMo.textLabel) + "]");

Job("1. Scene fade");
// Fader adds fadeDamp times deltaTime to alpha each frame, so a fadeDamp of d covers the screen
// after 1/d s and clears it as long again later, when it destroys its object. The scene asked for
// at full cover is only recorded, and this scene stays.
Initiate.Fade("Garage", Color.black, 2);
Engine.Play(0.6f);
Console.WriteLine("fader there: " + (GameObject.Find("Fader") != null));
Engine.Play(0.6f);
Console.WriteLine("fader there: " + (GameObject.Find("Fader") != null));
