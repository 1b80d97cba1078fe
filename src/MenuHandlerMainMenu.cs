/*
 * Shows one main-menu page at a time and one of three rooms. EnableMenu hides the page in
 * currentMenu, if there is one, before showing the new page and recording it. ShowRoom turns on
 * only the room passed, so any other object hides all three. Awake sets the static Instance for
 * other scripts.
 */
using UnityEngine;

public class MenuHandlerMainMenu : MonoBehaviour
{
    public static MenuHandlerMainMenu Instance;

    public int playerCoins;

    public GameObject currentMenu;
    public GameObject entranceMenu;
    public GameObject getCoinsMenuDone;
    public GameObject getCoinsMenuError;
    public GameObject showroom;
    public GameObject upgradeRoom;
    public GameObject customizeRoom;

    void Awake()
    {
        Instance = this;
    }

    public void EnableMenu(GameObject menu)
    {
        if (currentMenu)
        {
            currentMenu.SetActive(false);
        }
        menu.SetActive(true);
        currentMenu = menu;
    }

    public void ShowroomMenu()
    {
        ShowRoom(showroom);
    }

    public void UpgradeMenu()
    {
        ShowRoom(upgradeRoom);
    }

    public void CustomizeMenu()
    {
        ShowRoom(customizeRoom);
    }

    void ShowRoom(GameObject room)
    {
        showroom.SetActive(room == showroom);
        upgradeRoom.SetActive(room == upgradeRoom);
        customizeRoom.SetActive(room == customizeRoom);
    }
}
