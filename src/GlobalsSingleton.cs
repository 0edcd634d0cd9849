/*
 * Holds the game-wide state that menus and levels share on one object that survives scene loads:
 * selection, cash, unlock lists, per-car prices and video counts, settings and gift flags. Other
 * scripts reach it through the static Instance, which reuses a scene copy or creates one from a
 * Resources prefab on first use. SaveProgress writes the whole object through ES2 to
 * MyGlobals.SaveSlot, so a change meant to persist has to be followed by a call to it. It also
 * loads scenes after a delay, fades and mutes music, and pays gifts one second after the tap
 * through a queue of amounts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using DG.Tweening;

public class GlobalsSingleton : MonoBehaviour
{
    public enum screenresolution { mid, full };
    public enum GameMode { history, freeride, timelaps, multiplayer, infinity};
    public enum controletype { touch, wheel, tilt };
    string gameUrl = "market://details?id=com.example.driftgame";
    /// <summary>
    /// Cached by the Instance getter; stays null until Instance is first read.
    /// </summary>
    private static GlobalsSingleton m_Instance = null;
    int ScreenWidth;
    int ScreenHeight;
    /// <summary>
    /// Written by HomeManager before the game scene loads, and still readable there because this
    /// object persists across the load.
    /// </summary>
    public int SelectedLevel;
    public int SelectedCar;
    /// <summary>
    /// Raised by ReceiveGift and lowered by HomeManager.BuyCar; both save right after changing it.
    /// </summary>
    public int PlayerCash;
    
    /// <summary>
    /// Incremented by the intro scene on every launch after the first, before it saves.
    /// </summary>
    public int NbGameLaunched;
    public int NBGamePlayed;
    
    public bool firstLaunch = true;
    public bool IsOnTv;

    public screenresolution myscreenres;
    public Vector2 DefaultResolution;
    public bool isMobile;
    public AudioSource Muzik;
    public AudioMixer Mixer;
    public float musicvolume = 1f;
    public bool playfx = true;
    public int qualitylevel;
    public bool shadows;
    public GameMode mygamemode;
    public controletype mycontrol;
    public float controlesensivity = 0.5f;
    /// <summary>
    /// Indexed by car, matching the car's child position under HomeManager's CarSelectionGo; only
    /// car 0 starts unlocked. HomeManager sets entries to true on purchase or after enough rewarded
    /// videos.
    /// </summary>
    public List <bool> UnlockedCar = new List <bool>
                                     {true  ,
                                      false  ,
                                      false  ,
                                      false  ,
                                      false  ,
                                      false   ,
                                      false   ,
                                      false   ,
                                      false   ,
                                      false   ,
                                      false   ,
                                      false   ,
                                      false   ,
                                      false   ,
                                      false   };
    /// <summary>
    /// Indexed by the level id passed to HomeManager.CheckLevelUnlocked. Only level 0 starts open,
    /// and a locked level opens the achievements panel instead of the game.
    /// </summary>
    public List <bool> UnlockedLevel = new List<bool> 
                                      { true ,
                                        false  ,
                                        false  ,
                                        false  ,
                                        false  ,
                                        false  ,
                                        false  ,
                                        false  ,
                                        false  ,
                                        false   ,
                                        false   ,
                                        false   ,
                                        false   ,
                                        false   ,
                                        false   };

    /// <summary>
    /// Entry 0 starts at 0 and every later entry at -1; saved with the rest of the object.
    /// </summary>
    public List <int> LevelStars = new List<int>
                                        {0 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 ,
                                        -1 };

    /// <summary>
    /// Rewarded videos still needed per car. HomeManager.VideoReward subtracts one per finished ad
    /// and unlocks the car once the count is 0 or less, so a car starting at 2 unlocks on its
    /// second finished video.
    /// </summary>
    public List <int> VideoToWatchToUnlockCar = new List<int>
                                        {0 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        };

    /// <summary>
    /// Price per car, compared against PlayerCash in HomeManager.BuyCar. For example, car 1 at
    /// 20000 can be bought with 25000 cash, leaving 5000.
    /// </summary>
    public List<int> CarPrices = new List<int>
                                        {0 ,
                                        20000 ,
                                        30000 ,
                                        40000 ,
                                        50000,
                                        60000 ,
                                        70000 ,
                                        80000 ,
                                        10000 ,
                                        125000 ,
                                        150000 ,
                                        200000 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        2 ,
                                        };

    HomeManager hm;

    public static GlobalsSingleton Instance //As you can see, this code ensures that there will only be one of the Globals and it Instanciate itself when needed
    {
        // Lookup order is the cached field, then any instance already in the scene, then a fresh
        // copy of the GlobalsSingleton prefab from a Resources folder. Start marks the object
        // DontDestroyOnLoad, so the cached reference keeps pointing at a live object across scene
        // changes.
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(GlobalsSingleton)) as GlobalsSingleton;

                if (m_Instance == null)
                {
                    // Requires a prefab named GlobalsSingleton carrying this component under a
                    // Resources folder; Instantiate below uses whatever Load returns.
                    GlobalsSingleton prefab = Resources.Load("GlobalsSingleton", typeof(GlobalsSingleton)) as GlobalsSingleton;
                    m_Instance = Instantiate(prefab) as GlobalsSingleton;

                }
            }
            return m_Instance;

        }
    }


    /// <summary>
    /// Waits one second, then loads the given scene asynchronously.
    /// </summary>
    /// <param name="Level">Level.</param>
    public IEnumerator LoadGameScene(string Level)
    {
        
        // The wait happens inside the coroutine, so the caller returns at once and the current
        // scene stays live for one more second.
        yield return new WaitForSeconds(1.0f);

        AsyncOperation async = SceneManager.LoadSceneAsync(Level);
        
        // Yielding the AsyncOperation resumes the coroutine only once loading is done. The
        // coroutine runs on this persistent object, so the old scene unloading does not cut it
        // off.
        yield return async;

    }

  

    /// <summary>
    /// Saves Every Variables in Globals.
    /// </summary>
    public void SaveProgress()
    {
        Debug.Log("Saving Progress");
        // Passes Instance rather than this, so the object saved is the one every other script
        // reads and writes.
        ES2.Save<GlobalsSingleton>(GlobalsSingleton.Instance, MyGlobals.SaveSlot);
    }


    public void LogPage(string page)
    {

    }

    void Start()
    {
        
        DontDestroyOnLoad(this);//The script will persist between scenes and won't be destroyed when loading a new scene

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On Android or iOS players isMobile is set; on other platforms it is left as it was.
            GlobalsSingleton.Instance.isMobile = true;            
        }

        // Expects a GameObject named Muzik with an AudioSource in the scene where this object
        // starts; FadeMusic tweens that source.
        Muzik = GameObject.Find("Muzik").GetComponent<AudioSource>();

    }

    /// <summary>
    /// Loads the Home scene
    /// </summary>
    public void GoHome()
    {
        // The coroutine runs on this persistent object, so the one-second wait and the load
        // continue while the calling scene is being replaced.
        StartCoroutine(LoadGameScene("Home"));
    }

    public void RateGame()
    {        
        Application.OpenURL(gameUrl);
    }  

   

    /// <summary>
    /// Mirrors the mixer state locally and starts true, so the first MusicPausePlay call mutes.
    /// </summary>
    bool MusicPlaying = true;
    public void MusicPausePlay()
    {
        if (MusicPlaying)
        {
            MusicPlaying = false;
            // Sets the mixer's exposed MusicVolume parameter, in decibels; -80 is the mixer's
            // floor. The AudioSource volume is not touched, so this toggle and FadeMusic act on
            // different levels and combine.
            Mixer.SetFloat("MusicVolume", -80);
        }
        else if (!MusicPlaying)
        {
            MusicPlaying = true;
            Mixer.SetFloat("MusicVolume", 1);

        }
    }

    public void FadeMusic(float val)
    {
        

        // DOTween animates the AudioSource volume to val over one second; HomeManager calls it
        // with 1 when the Home scene starts.
        Muzik.DOFade(val, 1 );
    }

    

    public List<bool> GiftList = new List<bool>
                                     { false  ,//FB
                                      false  ,// twit
                                      false  ,// yt
                                      false  ,//gg+
                                       false };//Instagram

    /// <summary>
    /// Each tap queues its amount and ReceiveGift pays the oldest, so each delayed payment pays
    /// its own gift.
    /// </summary>
    Queue<int> giftRewards = new Queue<int>();
    public void GoToFB()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio/");

        // The flag is set before payment, so further taps during the one-second delay, or on later
        // visits, open the page without queueing a second reward. The flag reaches the save when
        // ReceiveGift calls SaveProgress.
        if (!Instance.GiftList[0]) {
            Instance.GiftList[0] = true;
            giftRewards.Enqueue(500);
            // Invoke calls ReceiveGift by name after one second. Each Invoke is paired with one
            // Enqueue, which keeps pending calls and queued amounts in step.
            Invoke("ReceiveGift", 1f);
               }
    }

    public void GoToTwitter()
    {        

        // Same claim-once pattern for gift slot 1, checked here before the page is opened.
        if (!Instance.GiftList[1])
        {
            Instance.GiftList[1] = true;
            giftRewards.Enqueue(500);
            Invoke("ReceiveGift", 1f);
        }
        Application.OpenURL("https://twitter.com/intent/user?screen_name=examplestudio");
    }

    public void GoToYoutube()
    {        
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID?sub_confirmation=1");

        if (!Instance.GiftList[2])
        {
            Instance.GiftList[2] = true;
            // Slots 2 and 3 pay 1000, slots 0 and 1 pay 500.
            giftRewards.Enqueue(1000);
            Invoke("ReceiveGift", 1f);
        }
    }

    public void GotoGgPlus()
    {        
        Application.OpenURL("https://plus.google.com/communities/000000000000000000000");

        if (!Instance.GiftList[3])
        {
            Instance.GiftList[3] = true;
            giftRewards.Enqueue(1000);
            Invoke("ReceiveGift", 1f);
        }
    }

   

    public void ReceiveGift()
    {
        // Pays the oldest queued amount. Example: tapping the slot 0 and slot 2 buttons within the
        // same second queues 500 then 1000. The first delayed call pays 500, the second pays 1000,
        // for 1500 in total.
        Instance.PlayerCash += giftRewards.Dequeue();
        // Saves at once, so the new cash and the claimed gift flag reach the save slot together.
        Instance.SaveProgress();

        // If no HomeManager is in the loaded scene, the cash is still added and saved; only the
        // display is not redrawn.
        HomeManager hm = FindObjectOfType<HomeManager>();
        if (hm)
        {
            hm.RefreshPlayerCashTxts();
        }
    }
}
