using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes as the Unity editor would hold them, built in code with placeholder objects
/// and registered with the engine stand-in.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These keys are the names LoadScene accepts; they must match the scene names the scripts
        // and the host pass.
        SceneManager.setups["Intro"] = Intro;
        SceneManager.setups["Home"] = Home;
        SceneManager.setups["StuntMap"] = StuntMap;
        SceneManager.setups["LevelEditor"] = LevelEditor;
        Resources.assets["GlobalsSingleton"] = Prefab(Globals());
    }

    static GameObject Obj(string name, Component parent = null)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the new object among the roots, where the GameObject constructor
        // put it; SetParent takes it out again.
        if (parent)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    static T Make<T>(string name, Component parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Takes the object out of the scene, as an asset that is only ever cloned.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        // Children are never roots, so removing the root alone hides the whole tree from the
        // frames, from GameObject.Find and from the destruction a scene load does.
        PlayerLoop.roots.Remove(go);
        return go;
    }

    static GameObject Globals()
    {
        GameObject go = Obj("GlobalsSingleton");
        go.AddComponent<GlobalsSingleton>().Mixer = new AudioMixer();
        // Muzik starts silent; the tests expect it at volume 1 once Home has started.
        Make<AudioSource>("Muzik", go.transform).volume = 0;
        return go;
    }

    static void Intro()
    {
        Make<Intro>("Intro");
        // Intro holds its own GlobalsSingleton besides the one registered in Resources.
        Globals();
    }

    static CanvasGroup Panel(string name, Component canvas, float alpha)
    {
        CanvasGroup cg = Make<CanvasGroup>(name, canvas);
        cg.alpha = alpha;
        return cg;
    }

    static Text Cash(Component panel)
    {
        Text txt = Make<Text>("Cash", panel);
        // Both cash texts carry the PlayerCashUI tag, which the tests search for.
        txt.gameObject.tag = "PlayerCashUI";
        return txt;
    }

    static void Home()
    {
        HomeManager hm = Make<HomeManager>("HomeManager");
        Transform canvas = Obj("Canvas").transform;
        hm.HomeCg = Panel("Home", canvas, 1);
        hm.GarageCg = Panel("Garage", canvas, 0);
        hm.LevelsCg = Panel("Levels", canvas, 0);
        hm.GiftsCg = Panel("Gifts", canvas, 0);
        // Only Home starts visible; every other panel starts at alpha 0.
        hm.LoadingCg = Panel("Loading", canvas, 0);
        hm.AchievmentsPanelCg = Panel("Achievements", canvas, 0);
        Cash(hm.HomeCg);
        Cash(hm.GarageCg);
        hm.GaragePlayBt = Obj("PlayBt", hm.GarageCg);
        hm.GarageWatchVideoBt = Obj("WatchVideoBt", hm.GarageCg);
        hm.GarageBuyCarBt = Obj("BuyCarBt", hm.GarageCg);
        hm.GarageCarPriceTxt = Make<Text>("CarPriceTxt", hm.GarageCg);
        hm.GarageNbVideoTxt = Make<Text>("NbVideoTxt", hm.GarageCg);
        foreach (string sound in new[] { "SwitchSound", "SlideSound", "UnlockSound", "RewardSound", "ClickSound" })
        {
            // The order fixes the indexes: GarageAudioSources[0] is SwitchSound and [1] is
            // SlideSound.
            hm.GarageAudioSources.Add(Make<AudioSource>(sound, hm));
        }

        // Thirteen cars, so that car 12, the cheap one in CarPrices, is one PrevCar from car 0.
        hm.CarSelectionGo = Obj("CarSelectionGo");
        for (int i = 0; i < 13; i++)
        {
            Obj("Car" + i, hm.CarSelectionGo.transform);
        }
        hm.smoothOrbitCam = Make<SmoothOrbitCam>("OrbitCam");
        hm.smoothOrbitCam.target = hm.CarSelectionGo.transform;

        AchievmentsManager am = Make<AchievmentsManager>("AchievmentsManager", hm.AchievmentsPanelCg);
        am.LevelTxt = Make<Text>("LevelTxt", am);
        am.StarsTxt = Make<Text>("StarsTxt", am);
        am.StarsNeededTxt = Make<Text>("StarsNeededTxt", am);

        GiftPanelRefresher refresher = Make<GiftPanelRefresher>("GiftPanelRefresher", hm.GiftsCg);
        string[] gifts = { "FacebookGift", "TwitterGift", "YoutubeGift", "GplusGift" };
        for (int i = 0; i < gifts.Length; i++)
        {
            StrikedGift gift = Make<StrikedGift>(gifts[i], refresher);
            // GiftIndex follows the array order, so FacebookGift is 0 and GplusGift 3.
            gift.GiftIndex = i;
            gift.Strike = Obj("Strike", gift);
            refresher.Strikes.Add(gift);
        }
    }

    static void StuntMap()
    {
        Make<LevelManager>("LevelManager");
        Make<DegreeTracker>("Car");
    }

    static void LevelEditor()
    {
        LevelEditor editor = Make<LevelEditor>("LevelEditor");
        List<Object> prefabs = new List<Object>();
        // Seventeen pieces fill pages of eight as 8, 8 and 1, the counts the editor test checks.
        for (int i = 1; i <= 17; i++)
        {
            prefabs.Add(Prefab(Obj("Piece" + i)));
        }
        editor.Prefabs = prefabs.ToArray();
        editor.PagePrefab = Prefab(Obj("Page"));
        editor.BtPrefab = Obj("Button");
        // The Label child is added before the button becomes a prefab, so every clone carries it;
        // PanelContainer and PanelLabel stay in the scene.
        Make<Text>("Label", editor.BtPrefab.transform);
        Prefab(editor.BtPrefab);
        editor.PanelContainer = Obj("PanelContainer").transform;
        editor.PanelLabel = Make<Text>("PanelLabel");
    }
}
