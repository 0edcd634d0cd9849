/*
 * Drives the home menu: a garage carousel of cars, unlocking cars by purchase or rewarded video,
 * level selection, the gifts panel and the jump into the game scene. The cars are the children of
 * CarSelectionGo, with only the focused one active. Switching slides the selector up, swaps the
 * active car, then slides it back down and shows the buttons that match the car's lock state. The
 * changingCar and tryingToWatchVideo flags keep a second switch or a second ad from starting while
 * one is in progress. Unlock, price and selection data live in GlobalsSingleton, and changes to
 * them are followed by SaveProgress.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class HomeManager : MonoBehaviour
{
    public CanvasGroup HomeCg;
    public CanvasGroup GarageCg;
    public CanvasGroup LevelsCg;
    public CanvasGroup GiftsCg;
    public CanvasGroup LoadingCg;

    public GameObject GaragePlayBt;
    public GameObject GarageWatchVideoBt;
    public GameObject GarageBuyCarBt;
    public Text GarageCarPriceTxt;
    public Text GarageNbVideoTxt;

    /// <summary>
    /// Index order matters. 0 plays when a switch starts, 1 when a different car arrives, 2 on
    /// unlock, 3 on a video reward and 4 on play or ad taps, so the list needs at least five
    /// entries.
    /// </summary>
    public List<AudioSource> GarageAudioSources = new List<AudioSource>();
        
    
    public GameObject CarSelectionGo;
    //per car go
    List<GameObject> carsGo = new List <GameObject>();//0 see jeep gladiator 1 ,2 e92 M3,3 escalade,4 predator XL80,5 ferarri 599 GTO ,6 nissan R34 GTR,7 mercedes E63,
    //8 chevrolet corvette,9 chevrolet camaro,10 Rally Lancia Integrale,11 antique day Fun car,12 Cadillac big blue,13 lamborghini Gallardo hard top,14 shelby ford,
    //15 bmw M5 E60,16 gmc hummer 4x4 ,17 Porsche 964,18 LSR Formula 17th,19 Ford Mustang2014,20,21,22,23

    List<Text> PlayerCashTxts = new List<Text>();

    /// <summary>
    /// Compared with carOnFocus so the arrival sound plays only when the car actually changed;
    /// updated when the slide-back completes.
    /// </summary>
    int lastCarOnFocus;
    int carOnFocus;
    /// <summary>
    /// True from the start of a switch until the slide-back in RefreshCarOnFocus completes; PrevCar
    /// and NextCar ignore taps meanwhile.
    /// </summary>
    bool changingCar;

    /// <summary>
    /// Captured when an ad starts, so the reward goes to that car even if carOnFocus changes before
    /// the result arrives.
    /// </summary>
    private int currentCarToUnlock;

    public float InitialCarRotationY = -145f;
    

    public CanvasGroup AchievmentsPanelCg;

    public SmoothOrbitCam smoothOrbitCam;


    void Start()
    {
        GlobalsSingleton.Instance.FadeMusic(1);
        // The second argument turns on Unity Ads test mode.
        Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", true);
        AdsSingleton.Instance.LoadSmartBanner();
        
        FindPlayerCashTexts();
        RefreshPlayerCashTxts();
        // Starting both at the stored selection means the first RefreshCarOnFocus plays no arrival
        // sound.
        carOnFocus = GlobalsSingleton.Instance.SelectedCar;
        lastCarOnFocus = carOnFocus;

        // Buttons stay hidden until the first slide-back tween completes and RefreshGarageButtons
        // runs.
        DisableGarageButtons();

        // Must run before RefreshCarOnFocus, which indexes carsGo.
        FindSelectableCars();
        RefreshCarOnFocus();
    }

    /// <summary>
    /// Find all texts tagged PlayerCashUI in scene and add them to the PlayerCashTxts List
    /// </summary>
    void FindPlayerCashTexts()
    {
        // Texts are gathered once, here, so cash labels that appear later are not refreshed.
        GameObject[] cashGos = GameObject.FindGameObjectsWithTag("PlayerCashUI");
        PlayerCashTxts.Clear();
        if (cashGos != null)
        {
            for (int i = 0; i < cashGos.Length; i++)
            {
                PlayerCashTxts.Add(cashGos[i].GetComponent<Text>());
            }
        }
    }

    /// <summary>
    /// Display the player cash on every cash text
    /// </summary>
    public void RefreshPlayerCashTxts()
    {        
        for (int i = 0; i < PlayerCashTxts.Count; i++)
        {
            // The trailing 0 placeholder makes zero cash print a 0 digit instead of none.
            PlayerCashTxts[i].text = GlobalsSingleton.Instance.PlayerCash.ToString("# ### ### ### ##0");
        }
    }

    /// <summary>
    /// Find all cars in scene and add them to the selectableCars go List
    /// </summary>
    void FindSelectableCars()
    {
        for (int i = 0; i < CarSelectionGo.transform.childCount; i++)
        {
            // This child order is the car index used for UnlockedCar, CarPrices and
            // VideoToWatchToUnlockCar in GlobalsSingleton.
            carsGo.Add(CarSelectionGo.transform.GetChild(i).gameObject);
            carsGo[i].SetActive(false);
        }
    }

    /// <summary>
    /// Place correctly the car and display it
    /// </summary>
    void RefreshCarOnFocus()
    {        
        // Resets the selector's yaw to InitialCarRotationY in 0.1 s, so each car is presented from
        // the same angle.
        CarSelectionGo.transform.DORotate(new Vector3(0, InitialCarRotationY, 0), 0.1f, RotateMode.Fast);
        carsGo[carOnFocus].SetActive(true);

        // Only a locked car updates the price and remaining-video texts.
        if (!GlobalsSingleton.Instance.UnlockedCar[carOnFocus])
        {
            Debug.Log("car locked");
            GarageCarPriceTxt.text = GlobalsSingleton.Instance.CarPrices[carOnFocus].ToString("# ### ### ### ###");
            GarageNbVideoTxt.text = GlobalsSingleton.Instance.VideoToWatchToUnlockCar[carOnFocus].ToString();
        }
        else
        {
            Debug.Log("car unlocked");
        }

        if (lastCarOnFocus != carOnFocus)
        {
            GarageAudioSources[1].Play();
        }

        // Slides the selector back to y 0 over 0.5 s. When it lands, the buttons appear, the
        // switch lock is released and the arrival is recorded.
        CarSelectionGo.transform.DOMoveY(0, 0.5f,false).OnComplete(() => 
		{
            RefreshGarageButtons();

            changingCar = false;
            lastCarOnFocus = carOnFocus;

		});
    }

    /// <summary>
    /// Activate Button wich should be showen and desactivate containing garagebutton whch shouldent be
    /// </summary>
    void RefreshGarageButtons()
    {
        // Play shows for an unlocked car, and watch-video and buy for a locked one, so the two
        // sets never show together.
        GaragePlayBt.SetActive(GlobalsSingleton.Instance.UnlockedCar[carOnFocus]);
        GarageWatchVideoBt.SetActive(!GlobalsSingleton.Instance.UnlockedCar[carOnFocus]);
        GarageBuyCarBt.SetActive(!GlobalsSingleton.Instance.UnlockedCar[carOnFocus]);
    }

    void DisableGarageButtons()
    {
        GaragePlayBt.SetActive(false);
        GarageWatchVideoBt.SetActive(false);
        GarageBuyCarBt.SetActive(false);
    }

    public void PrevCar()
    {
        if (changingCar)
        {
            return;
        }

        changingCar = true;
        DisableGarageButtons();
        GarageAudioSources[0].Play();
        // The active car is swapped only after the selector has risen to y 50.
        CarSelectionGo.transform.DOMoveY(50, 0.5f,false).OnComplete(() => 
		{

            carsGo[carOnFocus].SetActive(false);

            // Wraps from the first car to the last: with 20 cars, PrevCar on car 0 focuses car 19.
            if (carOnFocus == 0)
            {
                carOnFocus = carsGo.Count - 1;
            }
            else
            {
                carOnFocus--;
            }
            RefreshCarOnFocus();

		});
    }

    public void NextCar()
    {
        if (changingCar)
        {
            return;
        }

        changingCar = true;
        DisableGarageButtons();
        GarageAudioSources[0].Play();
        CarSelectionGo.transform.DOMoveY(50, 0.5f, false).OnComplete(() =>
        {


            carsGo[carOnFocus].SetActive(false);

            // Wraps from the last car back to car 0.
            if (carOnFocus == carsGo.Count - 1)
            {
                carOnFocus = 0;
            }
            else
            {
                carOnFocus++;
            }
            RefreshCarOnFocus();
        });
    }
    

    public void GoToGarage()
    {
        AdsSingleton.Instance.ShowSmartBanner();
        smoothOrbitCam.EnableOrbiting = true;
        Tools3WG.HideThenShow(HomeCg, GarageCg);
    }

    public void GoToHome()
    {
        smoothOrbitCam.EnableOrbiting = false;
        Tools3WG.HideThenShow(GarageCg, HomeCg);
    }

    public void GoToGame(int levelId)
    {
        GarageAudioSources[4].Play();
        GlobalsSingleton.Instance.SelectedLevel = levelId;
        // Stored in the persistent GlobalsSingleton so the game scene can read the choice after
        // this scene is unloaded.
        GlobalsSingleton.Instance.SelectedCar = carOnFocus;
        Tools3WG.ShowMeThatFuckingCanvas(LoadingCg, true, 0.25f, 0.5f);
        // Invoke names the method as a string, so renaming LoadGame stops the delayed load.
        Invoke("LoadGame", 1.5f);
        
    }

    void LoadGame()
    {
        SceneManager.LoadScene("StuntMap");
    }

    public void GoToLevelSelection()
    {
        AdsSingleton.Instance.ShowInterScrenBanner();
        smoothOrbitCam.EnableOrbiting = false;
        Tools3WG.HideThenShow(GarageCg, LevelsCg);
    }

    public void BackToGarage()
    {
        smoothOrbitCam.EnableOrbiting = true;
        Tools3WG.HideThenShow(LevelsCg, GarageCg);
    }

    /// <summary>
    /// Display UI Which show players gift infos
    /// </summary>
    public void ShowGifts()
    {
        Tools3WG.ShowMeThatFuckingCanvas(GiftsCg, true, 0.25f, 0.5f);
        
    }

    /// <summary>
    ///  HIde UI Which show players gift infos
    /// </summary>
    public void HideGifts()
    {
        Tools3WG.HideMeThatFuckingCanvas(GiftsCg, true, 0.25f, 0.5f);
    }

    bool tryingToWatchVideo = false;

    public void ShowUnityRewardedAd()
    {
        if (tryingToWatchVideo)
        {
            return;
        }
        // Set before the readiness check so a double tap cannot start two ads. It is reset below
        // when no ad is ready, so the button works again.
        tryingToWatchVideo = true;
        GarageAudioSources[4].Play();

        currentCarToUnlock = carOnFocus;

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            // Unity Ads calls HandleShowResult with the outcome, and each handled outcome ends by
            // clearing tryingToWatchVideo.
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            tryingToWatchVideo = false;
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                VideoReward();
                break;
            case ShowResult.Skipped:
                CancelReward();
                break;
            case ShowResult.Failed:
                FailVideoReward();
                break;
        }
    }

    void VideoReward()
    {
        // Example: a car starting at 2 goes to 1 after the first finished ad and stays locked. The
        // second ad takes it to 0, and the completion callback unlocks it.
        GlobalsSingleton.Instance.VideoToWatchToUnlockCar[currentCarToUnlock]--;
        GarageAudioSources[3].Play();
        // The unlock check, save and refresh wait until the counter text animation finishes, and
        // the ad lock is released only then.
        GarageNbVideoTxt.DOText(GlobalsSingleton.Instance.VideoToWatchToUnlockCar[currentCarToUnlock].ToString(), 0.75f).OnComplete(() =>
        {
            if (GlobalsSingleton.Instance.VideoToWatchToUnlockCar[currentCarToUnlock] <= 0)
            {
                GlobalsSingleton.Instance.UnlockedCar[currentCarToUnlock] = true;
                GarageAudioSources[2].Play();
            }
            GlobalsSingleton.Instance.SaveProgress();
            RefreshCarOnFocus();
            tryingToWatchVideo = false;
        });
    }

    void CancelReward()
    {
        tryingToWatchVideo = false;
    }

    void FailVideoReward()
    {
        tryingToWatchVideo = false;
    }


    public void BuyCar()
    {
        // Buying needs cash at least equal to the price: 25000 cash buys a 20000 car and leaves
        // 5000, while 19999 does nothing.
        if (GlobalsSingleton.Instance.CarPrices[carOnFocus] <= GlobalsSingleton.Instance.PlayerCash)
        {
            // Blocks car switching during the purchase; the tween started by RefreshCarOnFocus
            // clears it again when it completes.
            changingCar = true;

            GlobalsSingleton.Instance.PlayerCash -= GlobalsSingleton.Instance.CarPrices[carOnFocus];
            GlobalsSingleton.Instance.UnlockedCar[carOnFocus] = true;
            GarageAudioSources[2].Play();
            GlobalsSingleton.Instance.SaveProgress();
            RefreshCarOnFocus();
            RefreshPlayerCashTxts();
            changingCar = false;
        }
    }

    /// <summary>
    /// Go to Selected Level when player click it if level is unlocked, otherwwise show The panel with star he needs to unlock
    /// </summary>
    /// <param name="levelId"></param>
    public void CheckLevelUnlocked(int levelId)
    {
        // Unlocked levels go straight to the game; locked ones open the achievements panel
        // instead.
        if (GlobalsSingleton.Instance.UnlockedLevel[levelId])
        {
            GoToGame(levelId);
        }
        else
        {
            ShowAchievmentsPanel(levelId);
        }
    }

    /// <summary>
    /// Show the number of star the player needs to unlock next level along as the current level picture rewarded as soon as the level is fully unlocked
    /// </summary>
    /// <param name="levelId"></param>
    public void ShowAchievmentsPanel(int levelId)
    {
        // Points SelectedLevel at the level before the tapped one before AchievmentsManager
        // refreshes its texts; tapping level 3 sets it to 2.
        GlobalsSingleton.Instance.SelectedLevel = levelId - 1;
        AchievmentsManager.Instance.RefreshTxts();
        Tools3WG.ShowMeThatFuckingCanvas(AchievmentsPanelCg, false, 0.25f, 0.5f);
    }
}
