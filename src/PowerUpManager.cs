/*
 * Places power-ups and coins on random free child transforms of two spawn roots and respawns them
 * after pickup. Parenting an item to a spawn point marks that point as taken. Each pickup handler
 * shows powerUpLabel for one second, applies its effect, and sends the item to respawn. Respawn
 * deactivates the item, moves it to a new point, waits, then reactivates it. Coins are placed only
 * when SpawnCoins is called, which must happen before any coin respawn, because that call fills
 * coinSpawnPosition.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EVP;

public class PowerUpManager : MonoBehaviour {
    public int spawnDelay;
    public GameObject powerUpLabel;

    [Header("PowerUp Variables")]
    // Power Up variables
    public Transform spawnPositions;
    public Transform[] spawnPosition;
    public GameObject[] powerUps;


    [Header("Coin Variables")]
    //Coin variables
    public Transform coinSpawnPositions;
    public Transform[] coinSpawnPosition;
    public GameObject[] coins;

// Use this for initialization
void Start () {

        //Setup Power Up
        spawnPosition = new Transform[spawnPositions.childCount];
        int index = 0;
        foreach (Transform child in spawnPositions)
        {
            spawnPosition[index] = child;
            index++;
        }

        string isSpecial = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "isSpecial");
        string isSurvival = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "isSurvival");

        foreach(GameObject pup in powerUps)
        {
            // In special or survival mode, health-giving power-ups are skipped and stay wherever
            // they already are.
            if ((isSpecial=="Yes" || isSurvival=="Yes") && pup.GetComponent<PowerUp>().giveHealth)
            {
                continue;
            }


            // Random.Range with ints excludes the max, so the index is always 0 to Length-1.
            int spawnIndex = Random.Range(0, spawnPosition.Length);
            
            // Rerolls while the chosen point is taken and some point is still free. If every point
            // is taken, the first roll is kept and items share a point.
            while (spawnPosition[spawnIndex].transform.childCount > 0 && System.Array.Exists(spawnPosition, t => t.childCount == 0))
            {
                Debug.Log("Already occupied spawn transform, calculating new one...");
                spawnIndex = Random.Range(0, spawnPosition.Length);
            }
            pup.transform.position = spawnPosition[spawnIndex].transform.position;
            // Parenting is what makes childCount count as occupied in later searches.
            pup.transform.SetParent(spawnPosition[spawnIndex].transform);
            

        }

    }

    public void SendPowerUpToRespawn(GameObject g)
    {
        g.SetActive(false);
        StartCoroutine(AssignNewPowerUpPosition(g));

    }

    public void SendCoinToRespawn(GameObject g)
    {
        g.SetActive(false);
        StartCoroutine(AssignNewCoinPosition(g));
    }



    public void SpawnCoins()
    {
        //Setup for Coins spawning
        coinSpawnPosition = new Transform[coinSpawnPositions.childCount];
        int index = 0;
        foreach (Transform child in coinSpawnPositions)
        {
            coinSpawnPosition[index] = child;
            index++;
        }

        //Spawn the Coins
        foreach (GameObject coin in coins)
        {
            int spawnIndex = Random.Range(0, coinSpawnPosition.Length);
            
            while (coinSpawnPosition[spawnIndex].transform.childCount > 0 && System.Array.Exists(coinSpawnPosition, t => t.childCount == 0))
            {
                Debug.Log("Already occupied spawn transform, calculating new one...");
                 spawnIndex = Random.Range(0, coinSpawnPosition.Length);
            }
            coin.transform.position = coinSpawnPosition[spawnIndex].transform.position;
            coin.transform.SetParent(coinSpawnPosition[spawnIndex].transform);
        }
    }

    IEnumerator AssignNewCoinPosition(GameObject g)
    {
        int spawnIndex = Random.Range(0, coinSpawnPosition.Length);
   
            // The item is still parented to its old point here, so that point counts as taken and
            // is not chosen again unless all points are full.
            while (coinSpawnPosition[spawnIndex].transform.childCount > 0 && System.Array.Exists(coinSpawnPosition, t => t.childCount == 0))
        {
            Debug.Log("Already occupied spawn transform, calculating new one...");
            spawnIndex = Random.Range(0, coinSpawnPosition.Length);
        }
        g.transform.position = coinSpawnPosition[spawnIndex].transform.position;
        g.transform.SetParent(coinSpawnPosition[spawnIndex].transform);
        // The int overload gives whole seconds from 1 to spawnDelay-1. For example, spawnDelay 5
        // waits 1 to 4 s.
        yield return new WaitForSeconds(Random.Range(1, spawnDelay));
        g.SetActive(true);
    }

    IEnumerator AssignNewPowerUpPosition(GameObject g)
    {
        int spawnIndex = Random.Range(0, spawnPosition.Length);

        while (spawnPosition[spawnIndex].transform.childCount > 0 && System.Array.Exists(spawnPosition, t => t.childCount == 0))
        {
            Debug.Log("Already occupied spawn transform, calculating new one...");
            spawnIndex = Random.Range(0, spawnPosition.Length);
        }
        g.transform.position = spawnPosition[spawnIndex].transform.position;
        g.transform.SetParent(spawnPosition[spawnIndex].transform);
        // Power-ups wait exactly spawnDelay seconds, unlike coins.
        yield return new WaitForSeconds(spawnDelay);
        g.SetActive(true);
    }

    public void CoinCollected(GameObject g)
    {
        Debug.Log("POKUPIJO COIJN?");
        StartCoroutine(CoinCollectDelayed(g));
    }

    IEnumerator CoinCollectDelayed(GameObject g)
    {

        // This needs an ArenaEndlessManager on the same GameObject.
        ArenaEndlessManager aem = gameObject.GetComponent<ArenaEndlessManager>();

        aem.coinsCollectedCount++;

        aem.oppCounterLabel.text = "Coins collected: " + aem.coinsCollectedCount.ToString();
        // For example, 150 cash plus a coinValue of 50 shows "Cash Earned: $200".
        aem.coinCashCollected += g.GetComponent<PowerUp>().coinValue;
        aem.dmgCounterLabel.text = "Cash Earned: $" + aem.coinCashCollected.ToString();

        powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "+ $" + g.GetComponent<PowerUp>().coinValue + " cash";

        powerUpLabel.SetActive(true);
        SendCoinToRespawn(g);
        yield return new WaitForSeconds(1f);
        powerUpLabel.SetActive(false);
    }



    public void RepairPowerUp(GameObject g)
    {
        StartCoroutine(RepairPowerUpDelayed(g));

    }

    IEnumerator RepairPowerUpDelayed(GameObject g)
    {
        ALRORIOSingleton<GameManager>.I.playerObject.GetComponent<VehicleDamage>().RepairReset(2);
        powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "Repairing...";
        powerUpLabel.SetActive(true);
        SendPowerUpToRespawn(g);
        yield return new WaitForSeconds(1f);
        powerUpLabel.SetActive(false);
    }

    public void BoostPowerUp(GameObject g)
    {
        StartCoroutine(BoostPowerUpDelayed(g));
    }

    IEnumerator BoostPowerUpDelayed(GameObject g)
    {
        powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "Boost Added...";

        //Grab the player boost on field
        ALRORIOSingleton<GameManager>.I.playerObject.GetComponent<PlayerHandler>().currentBoost +=100f;
        powerUpLabel.SetActive(true);
        SendPowerUpToRespawn(g);
        yield return new WaitForSeconds(1f);
        powerUpLabel.SetActive(false);
    }

    public void ExplosionPowerUp(GameObject g)
    {
        StartCoroutine(ExplosionPowerUpDelayed(g));
    }

    IEnumerator ExplosionPowerUpDelayed(GameObject g)
    {

        powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "BOOOM!!!";

        // The mesh is hidden for one second before the label and respawn. It is re-enabled after
        // the item has already been deactivated and moved, so it is visible when it reappears.
        g.GetComponent<MeshRenderer>().enabled = false;
        yield return new WaitForSeconds(1f);
        powerUpLabel.SetActive(true);
        SendPowerUpToRespawn(g);
        yield return new WaitForSeconds(1f);
        powerUpLabel.SetActive(false);
        g.GetComponent<MeshRenderer>().enabled = true;
    }

    public void StrengthPowerUp(GameObject g)
    {
        StartCoroutine(StrengthPowerUpDelayed(g));
    }

    IEnumerator StrengthPowerUpDelayed(GameObject g)
    {
        // Only shows the label and respawns the item.
        powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "Invincible...";
        powerUpLabel.SetActive(true);
        SendPowerUpToRespawn(g);
        yield return new WaitForSeconds(1f);
        powerUpLabel.SetActive(false);
    }
}
