/*
 * Runs Google Play in-app coin purchases for the menus. Start hides the buy buttons, subscribes to
 * the GoogleIABManager events and initialises billing with billingPublicKey. A billing-supported
 * event waits one second, then shows the buttons and queries prices for skus. A purchase records
 * the chosen SKU and its reward, a matching success opens the done menu, and coins are only added
 * when consuming that SKU succeeds. BackToLastRoom returns to whatever menu and room the two
 * setters stored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class BillingHandler: MonoBehaviour
{
    [Header("Billing Variables")]
    //Android_Billing
    public string billingPublicKey;
    /// <summary>
    /// skus and rewards are parallel arrays: buying skus[i] grants rewards[i] coins.
    /// </summary>
    public string[] skus;
    public int[] rewards;
    public Text[] priceLabel;
    public GameObject[] buyButtons;



    public bool isBillingSupported;
    /// <summary>
    /// Set by BuySkuByIndex and read later by the purchase and consume handlers, so they describe
    /// the latest purchase attempt.
    /// </summary>
    public string purchasedSku;
    public int rewardAmount;

    [Header("Billing UI Settings")]
    public GameObject backToMenu;
    public string backToRoom;


    // Use this for initialization
    void Start()
    {
        // Buttons stay hidden until billingSupportedEvent leads to QuerySkus.
        foreach (GameObject g in buyButtons)
        {
            g.SetActive(false);
        }

        GoogleIABManager.billingSupportedEvent += GoogleIABManager_billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += GoogleIABManager_billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += GoogleIABManager_queryInventorySucceededEvent;
        GoogleIABManager.purchaseFailedEvent += GoogleIABManager_purchaseFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += GoogleIABManager_purchaseSucceededEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += GoogleIABManager_consumePurchaseSucceededEvent;

        GoogleIAB.init(billingPublicKey);


    }
    private void GoogleIABManager_consumePurchaseSucceededEvent(GooglePurchase obj)
    {

        // Coins are granted on consume success, not on purchase success. For example, 500 stored
        // coins plus rewardAmount 100 gives 600, written to both the menu field and the prefixed
        // PlayerCoins pref.
        int count = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins");
        int newCount = count + rewardAmount;
        MenuHandlerMainMenu.Instance.playerCoins = newCount;
        PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", newCount);

        MenuHandlerMainMenu.Instance.EnableMenu(MenuHandlerMainMenu.Instance.entranceMenu);
       
    }



    private void GoogleIABManager_purchaseSucceededEvent(GooglePurchase obj)
    {

        // Purchases of any other product are ignored. A matching purchase also stores the
        // NoAdsAnymore flag, whatever the reward.
        if (obj.productId == purchasedSku)
        {
            MenuHandlerMainMenu.Instance.EnableMenu(MenuHandlerMainMenu.Instance.getCoinsMenuDone);

            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "NoAdsAnymore", 1);
         

        }
    }

    private void GoogleIABManager_purchaseFailedEvent(string arg1, int arg2)
    {
        MenuHandlerMainMenu.Instance.EnableMenu(MenuHandlerMainMenu.Instance.getCoinsMenuError);

    }

    private void GoogleIABManager_queryInventorySucceededEvent(System.Collections.Generic.List<GooglePurchase> purchases,
        System.Collections.Generic.List<GoogleSkuInfo> skus)
    {

        //Listing the PriceList of the SKUs.
        System.Collections.Generic.List<string> listOfPrices = new System.Collections.Generic.List<string>();

        foreach (GoogleSkuInfo skuInfo in skus)
        {
            listOfPrices.Add(skuInfo.price);
        }

        // Prices are sorted as strings, so labels get them in text order, not in skus order. There
        // must be at least as many prices as labels, or the indexer throws.
        listOfPrices.Sort();

        int index = 0;

        foreach (Text pricetext in priceLabel)
        {

            pricetext.text = listOfPrices[index];
            index++;
        }

    }
    private void GoogleIABManager_billingNotSupportedEvent(string obj)
    {
        isBillingSupported = false;
        foreach (GameObject g in buyButtons)
        {
            g.SetActive(false);
        }
    }

    private void GoogleIABManager_billingSupportedEvent()
    {
        isBillingSupported = true;
        
            StartCoroutine(QuerySkusDelayed());
        
    }

    IEnumerator QuerySkusDelayed()
    {
        yield return new WaitForSeconds(1f);
        // Rechecked after the wait, so a not-supported event that arrives during that second keeps
        // the buttons hidden.
        if (isBillingSupported)
        {
        QuerySkus();
        }
    }

    void QuerySkus()
    {
        foreach (GameObject g in buyButtons)
        {
            g.SetActive(true);
        }
        GoogleIAB.queryInventory(skus);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// skuIndex must be valid for both skus and rewards. The SKU and reward are remembered for the
    /// later success and consume handlers.
    /// </summary>
    public void BuySkuByIndex(int skuIndex)
    {
   
        //Grab purchased SKU AND set the number
        GoogleIAB.purchaseProduct(skus[skuIndex]);
        purchasedSku = skus[skuIndex];
        rewardAmount = rewards[skuIndex];

    }
    public void ConsumeSkuProduct()
    {
       
        if (purchasedSku != string.Empty)
        {
            GoogleIAB.consumeProduct(purchasedSku);
        }
    }

    public void BackToLastRoom()
    {
        MenuHandlerMainMenu.Instance.EnableMenu(backToMenu);

        // Only these three room names reopen a room; any other value just enables backToMenu.
        if (backToRoom=="Select")
        {
            MenuHandlerMainMenu.Instance.ShowroomMenu();
        }
        if (backToRoom == "Upgrade")
        {

            MenuHandlerMainMenu.Instance.UpgradeMenu();
        }
        if (backToRoom == "Customize")
        {
            MenuHandlerMainMenu.Instance.CustomizeMenu();
        }
    }

    public void SetBackToMenu(GameObject g)
    {
        backToMenu = g;
    }

    public void SetBackToRoom(string room)
    {
        backToRoom = room;
    }


   

}
