/*
 * Handles the gift buttons: each one hands off to GlobalsSingleton, which opens the page and
 * queues the reward, then one second later asks every StrikedGift in Strikes to re-check its
 * strike state.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftPanelRefresher : MonoBehaviour
{

    public List<StrikedGift> Strikes = new List<StrikedGift>();


    public void Refresh()
    {
        foreach (StrikedGift go in Strikes)
        {
            go.CheckStrike();
        }
    }

    public void TwitterGift()
    {
        GlobalsSingleton.Instance.GoToTwitter();
        Invoke("Refresh", 1);
    }

    public void FacebookGift()
    {
        GlobalsSingleton.Instance.GoToFB();
        Invoke("Refresh", 1);
    }
    public void GplusGift()
    {
        GlobalsSingleton.Instance.GotoGgPlus();
        Invoke("Refresh", 1);
    }
    public void YoutubeGift()
    {
        GlobalsSingleton.Instance.GoToYoutube();
        Invoke("Refresh", 1);
    }
    


}
