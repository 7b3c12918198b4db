/*
 * Drives the game flow. GameStart refreshes the HUD, shows the "start" event, and starts a loop
 * that every 5 seconds advances GameData and refreshes the HUD. At fixed tick counts the loop
 * shows the next numbered event, the "earth" event, or ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLogic : MonoInjected
{
    [Inject]
    public GameData gData { get; set; }

    [SerializeField]
    private MainWin winMain;
    [SerializeField]
    private IconCtrl iconFood;
    [SerializeField]
    private IconCtrl iconEnergy;
    [SerializeField]
    private Text txtTech;
    [SerializeField]
    private GameObject game;
    [SerializeField]
    private GameObject end;

    private int eventIdx;
    private int counter;
    private Coroutine crtGDUpdate;

    public void FireEvent(string eventID)
    {
        if (string.IsNullOrEmpty(eventID))
            return;

        winMain.LoadEvents(eventID);
    }

    public void NextEvent()
    {
        eventIdx++;
        // The first call loads e1, the next e2, and so on.
        winMain.LoadEvents(string.Format("e{0}", eventIdx));
    }

    public void GameStart()
    {
        UIRefresh();
        FireEvent("start");
        crtGDUpdate = StartCoroutine(crtUpdate(5f));
    }

    IEnumerator crtUpdate(float fUpdate)
    {
        while(true)
        {
            yield return new WaitForSeconds(fUpdate);
            gData.DataUpdate();
            UIRefresh();
            counter++;
            // Ticks 3, 6, 9, 12 and 15 load e1 to e5. On tick 12, e4 loads first and "earth" then
            // loads over it.
            if (counter % 3 == 0)
                NextEvent();

            if (counter == 12)
                FireEvent("earth");

            // GameEnd stops this loop.
            if(counter==16)
                GameEnd();
        }
    }

    public void UIRefresh()
    {
        iconFood.DataRefresh();

        iconEnergy.DataRefresh();

        txtTech.text = string.Format("科技:{0}",gData.GetValue<int>("tech"));
    }

    public void GameEnd()
    {
        game.SetActive(false);
        end.SetActive(true);
        // The handle saved in GameStart is what lets this stop the loop.
        StopCoroutine(crtGDUpdate);
    }
}
