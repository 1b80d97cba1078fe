/*
 * Swaps currentMenu for nextMenu when GPGSActions reports the player signed in to Play Games, and
 * for notLoggedMenu otherwise.
 */
using UnityEngine;

public class CheckLoggedUI : MonoBehaviour {

    public GameObject currentMenu;
    public GameObject nextMenu;
    public GameObject notLoggedMenu;


    public void CheckSignStatusAndLoadMenu()
     {

        bool signed = ALRORIOSingleton<GPGSActions>.I.IsSignedIn();
        if (signed)
        {
            nextMenu.SetActive(true);
            currentMenu.SetActive(false);
        }
        else
        {
            notLoggedMenu.SetActive(true);
            currentMenu.SetActive(false);

        }


    }
	
}
