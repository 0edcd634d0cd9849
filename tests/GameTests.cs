using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a feature of the game and the branches it rests on, each in a fresh world and save
/// folder, through the Player's scene set-ups.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        PlayerLoop.Clear();
        // A new GUID folder per test keeps each save file apart, so no test reads another's
        // progress.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "stunt-tests-" + Guid.NewGuid());
        Advertisement.outcome = ShowResult.Finished;
        Advertisement.isInitialized = false;
        // Register builds a fresh GlobalsSingleton prefab and replaces the previous test's entry
        // in Resources.
        Scenes.Register();
    }

    static GlobalsSingleton G => GlobalsSingleton.Instance;

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static void Load(string scene, float seconds)
    {
        SceneManager.LoadScene(scene);
        PlayerLoop.Run(seconds);
    }

    /// <summary>
    /// Boots at Intro and waits until Home has loaded and its first car has landed.
    /// </summary>
    static HomeManager Home()
    {
        Load("Intro", 4);
        return Find<HomeManager>();
    }

    static JsonElement Saved(string field)
    {
        // Reads one top-level property of the JSON written to the save slot in this test's folder.
        return JsonDocument.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, MyGlobals.SaveSlot))).RootElement.GetProperty(field);
    }

    static string CashText()
    {
        // ActiveObjects lists parents before children, so [0] is the Home panel's cash text, the
        // first one Scenes.Home creates.
        return GameObject.FindGameObjectsWithTag("PlayerCashUI")[0].GetComponent<UnityEngine.UI.Text>().text.Trim();
    }

    static string Printed(Action action)
    {
        TextWriter original = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(original);
        return output.ToString();
    }

    static void Restart()
    {
        // Clear also destroys objects kept by DontDestroyOnLoad, so the boot runs as a new launch
        // while the save file stays on disk.
        PlayerLoop.Clear();
        Home();
    }

    [Fact]
    public void BootSavesDefaultsFirstThenLoadsAndCountsLaunches()
    {
        // Set to Mobile first so the assertion below shows the boot switching it to Keyboard.
        RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        Load("Intro", 0.1f);
        Assert.True(ES2.Exists(MyGlobals.SaveSlot));
        Assert.Equal(40, Application.targetFrameRate);
        Assert.Null(Find<HomeManager>());
        PlayerLoop.Run(3.9f);
        Assert.NotNull(Find<HomeManager>());
        Assert.Equal(RCC_Settings.ControllerType.Keyboard, RCC_Settings.Instance.controllerType);
        // The first boot saves with the launch count still 0; each Restart adds one, reaching 2.
        Assert.Equal(0, Saved("NbGameLaunched").GetInt32());

        Restart();
        Restart();
        Assert.Equal(2, G.NbGameLaunched);
        Assert.Equal(2, Saved("NbGameLaunched").GetInt32());
    }

    [Fact]
    public void ProgressFromThePrefabSurvivesARestart()
    {
        // With no scene loaded, G is expected to be the clone of the Resources prefab, named with
        // (Clone); after Restart it is the Intro scene's own object.
        Assert.Equal("GlobalsSingleton(Clone)", G.gameObject.name);
        G.PlayerCash = 1234;
        G.UnlockedCar[3] = true;
        G.VideoToWatchToUnlockCar[2] = 1;
        G.GiftList[1] = true;
        G.SaveProgress();

        Restart();
        Assert.Equal("GlobalsSingleton", G.gameObject.name);
        Assert.Equal(1234, G.PlayerCash);
        Assert.True(G.UnlockedCar[3]);
        Assert.Equal(1, G.VideoToWatchToUnlockCar[2]);
        Assert.True(G.GiftList[1]);
        Assert.Equal(1, G.NbGameLaunched);
    }

    [Fact]
    public void HomeStartFadesMusicInAndShowsCashAndTheCarsButtons()
    {
        Load("Intro", 1);
        G.PlayerCash = 1234;
        PlayerLoop.Run(3.5f);
        HomeManager hm = Find<HomeManager>();
        Assert.Equal(1f, G.Muzik.volume);
        Assert.True(Advertisement.isInitialized);
        // The amount is grouped by thousands with a space, and both tagged texts, Home's and
        // Garage's, show it.
        Assert.Equal(new[] { "1 234", "1 234" }, GameObject.FindGameObjectsWithTag("PlayerCashUI").Select(g => g.GetComponent<UnityEngine.UI.Text>().text.Trim()));
        Assert.True(hm.GaragePlayBt.activeSelf);
        Assert.False(hm.GarageWatchVideoBt.activeSelf);
        Assert.False(hm.GarageBuyCarBt.activeSelf);
    }

    [Fact]
    public void CarouselShowsOneCarWrapsBothWaysAndRefusesASwitchMidSlide()
    {
        HomeManager hm = Home();
        Transform cars = hm.CarSelectionGo.transform;
        string Shown() => string.Join(",", Enumerable.Range(0, cars.childCount).Select(cars.GetChild).Where(c => c.gameObject.activeSelf).Select(c => c.gameObject.name));

        // The second NextCar comes while the first slide still runs and is refused, so after 1.2
        // seconds Car1 shows, not Car2.
        hm.NextCar();
        hm.NextCar();
        PlayerLoop.Run(1.2f);
        Assert.Equal("Car1", Shown());
        Assert.True(hm.GarageAudioSources[0].isPlaying && hm.GarageAudioSources[1].isPlaying);
        Assert.False(hm.GaragePlayBt.activeSelf);
        Assert.True(hm.GarageWatchVideoBt.activeSelf && hm.GarageBuyCarBt.activeSelf);
        // Car 1 is locked at 20 000 with 2 videos to watch, so the video and buy buttons replace
        // Play.
        Assert.Equal("20 000", hm.GarageCarPriceTxt.text.Trim());
        Assert.Equal("2", hm.GarageNbVideoTxt.text);

        hm.PrevCar();
        PlayerLoop.Run(1.2f);
        // From Car1, two PrevCar steps reach Car0 and then wrap to Car12; one NextCar wraps back
        // to Car0.
        hm.PrevCar();
        PlayerLoop.Run(1.2f);
        Assert.Equal("Car12", Shown());
        hm.NextCar();
        PlayerLoop.Run(1.2f);
        Assert.Equal("Car0", Shown());
    }

    [Fact]
    public void OrbitCamTurnsTheCarsOnADragOnlyInTheGarage()
    {
        HomeManager hm = Home();
        Transform cars = hm.CarSelectionGo.transform;
        void Drag()
        {
            Input.mouseHeld = true;
            Input.mouseX = 2;
            PlayerLoop.Frame();
            Input.mouseHeld = false;
            PlayerLoop.Run(1);
        }

        Drag();
        // Outside the garage the drag is expected to leave the cars at exactly -145 degrees of
        // yaw; in the garage the same drag must move them past -100.
        Assert.Equal(-145f, cars.localEulerAngles.y);
        hm.GoToGarage();
        Drag();
        Assert.True(cars.localEulerAngles.y > -100f);
    }

    [Fact]
    public void BuyCarNeedsThePriceInCash()
    {
        HomeManager hm = Home();
        hm.NextCar();
        PlayerLoop.Run(1.2f);
        // One short of the 20 000 price, so the purchase is refused and the cash stays untouched.
        G.PlayerCash = 19999;
        hm.BuyCar();
        PlayerLoop.Run(1);
        Assert.False(G.UnlockedCar[1]);
        Assert.Equal(19999, G.PlayerCash);

        G.PlayerCash = 20000;
        hm.BuyCar();
        PlayerLoop.Run(1);
        Assert.True(G.UnlockedCar[1]);
        Assert.Equal(0, G.PlayerCash);
        Assert.True(Saved("UnlockedCar")[1].GetBoolean());
        Assert.Equal(0, Saved("PlayerCash").GetInt32());
        Assert.Equal("0", CashText());
        Assert.True(hm.GaragePlayBt.activeSelf);
    }

    [Fact]
    public void FinishedVideosUnlockTheCarSkippedOrFailedOnesGiveNothing()
    {
        HomeManager hm = Home();
        hm.NextCar();
        PlayerLoop.Run(1.2f);
        foreach (ShowResult outcome in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.outcome = outcome;
            hm.ShowUnityRewardedAd();
            PlayerLoop.Run(1);
            // Neither outcome lowers the two videos still needed for car 1.
            Assert.Equal(2, G.VideoToWatchToUnlockCar[1]);
        }

        Advertisement.outcome = ShowResult.Finished;
        hm.ShowUnityRewardedAd();
        // Two finished ads before any frame count only once, leaving one video; the third unlocks
        // the car and saves a count of 0.
        hm.ShowUnityRewardedAd();
        PlayerLoop.Run(1.5f);
        Assert.Equal(1, G.VideoToWatchToUnlockCar[1]);
        Assert.False(G.UnlockedCar[1]);
        hm.ShowUnityRewardedAd();
        PlayerLoop.Run(1.5f);
        Assert.True(G.UnlockedCar[1]);
        Assert.True(Saved("UnlockedCar")[1].GetBoolean());
        Assert.Equal(0, Saved("VideoToWatchToUnlockCar")[1].GetInt32());
        Assert.True(hm.GaragePlayBt.activeSelf);
    }

    [Fact]
    public void MenuPanelsHideAndShowWithOrbitingOnlyInTheGarage()
    {
        HomeManager hm = Home();
        void Step(Action press, CanvasGroup hidden, CanvasGroup shown, bool orbiting)
        {
            press();
            PlayerLoop.Run(1);
            Assert.Equal((0f, false, false), (hidden.alpha, hidden.gameObject.activeSelf, hidden.interactable));
            Assert.Equal((1f, true, true), (shown.alpha, shown.gameObject.activeSelf, shown.interactable));
            Assert.Equal(orbiting, hm.smoothOrbitCam.EnableOrbiting);
        }

        // Each step checks that the panel left is faded out, inactive and non-interactive, that
        // the panel reached is fully shown, and that orbiting is on only in the garage.
        Step(hm.GoToGarage, hm.HomeCg, hm.GarageCg, true);
        Step(hm.GoToLevelSelection, hm.GarageCg, hm.LevelsCg, false);
        Step(hm.BackToGarage, hm.LevelsCg, hm.GarageCg, true);
        Step(hm.GoToHome, hm.GarageCg, hm.HomeCg, false);
        Step(hm.ShowGifts, hm.GarageCg, hm.GiftsCg, false);
        Step(hm.HideGifts, hm.GiftsCg, hm.HomeCg, false);
    }

    [Fact]
    public void UnlockedLevelLoadsTheGameLockedOneShowsTheStarsOfTheLevelBefore()
    {
        HomeManager hm = Home();
        // With two of three stars on level 2, the assertions expect SelectedLevel 2 and the panel
        // to show Level 3, 2/3 and a needed count starting with 1.
        G.LevelStars[2] = 2;
        hm.CheckLevelUnlocked(3);
        PlayerLoop.Run(1);
        AchievmentsManager am = AchievmentsManager.Instance;
        Assert.Equal(2, G.SelectedLevel);
        Assert.Equal(1f, hm.AchievmentsPanelCg.alpha);
        Assert.Equal(("Level 3", "2/3"), (am.LevelTxt.text, am.StarsTxt.text));
        Assert.StartsWith("1 ", am.StarsNeededTxt.text);
        hm.CheckLevelUnlocked(4);
        Assert.Equal("0/3", am.StarsTxt.text);

        hm.NextCar();
        PlayerLoop.Run(1.2f);
        // Level 0 is open: the loading panel shows, and the game scene arrives between 1.4 and 1.6
        // seconds after the press.
        hm.CheckLevelUnlocked(0);
        PlayerLoop.Run(1.4f);
        Assert.Equal((0, 1), (G.SelectedLevel, G.SelectedCar));
        Assert.Equal(1f, hm.LoadingCg.alpha);
        Assert.Null(Find<LevelManager>());
        PlayerLoop.Run(0.2f);
        Assert.NotNull(Find<LevelManager>());
    }

    [Fact]
    public void EachGiftOpensItsPageAndPaysOnceAfterASecond()
    {
        Home();
        GiftPanelRefresher refresher = Find<GiftPanelRefresher>();
        var gifts = new (Action tap, int cash, string shown)[] { (refresher.FacebookGift, 500, "500"), (refresher.TwitterGift, 1000, "1 000"), (refresher.YoutubeGift, 2000, "2 000"), (refresher.GplusGift, 3000, "3 000") };
        for (int i = 0; i < gifts.Length; i++)
        {
            Assert.Contains("Opening http", Printed(() =>
            {
                // Each gift is tapped twice, yet the assertions below expect its page opened and a
                // single payment about a second later.
                gifts[i].tap();
                gifts[i].tap();
            }));
            PlayerLoop.Run(0.9f);
            Assert.NotEqual(gifts[i].cash, G.PlayerCash);
            PlayerLoop.Run(0.2f);
            Assert.Equal(gifts[i].cash, G.PlayerCash);
            Assert.Equal(gifts[i].cash, Saved("PlayerCash").GetInt32());
            Assert.Equal(gifts[i].shown, CashText());
            // Strikes turn on in gift order: after gift i, exactly those up to i.
            Assert.Equal(Enumerable.Range(0, 4).Select(g => g <= i), refresher.Strikes.Select(s => s.Strike.activeSelf));
        }
    }

    [Fact]
    public void MusicTogglesTheMixerAndFadesTheSource()
    {
        Home();
        G.MusicPausePlay();
        // Toggling off sets the mixer's MusicVolume to -80, and toggling on sets it back to 1.
        Assert.True(G.Mixer.GetFloat("MusicVolume", out float volume) && volume == -80);
        G.MusicPausePlay();
        Assert.True(G.Mixer.GetFloat("MusicVolume", out volume) && volume == 1);
        G.FadeMusic(0.2f);
        PlayerLoop.Run(0.5f);
        // Midway the volume lies between its start and the 0.2 target; after 1.1 seconds it has
        // settled on 0.2.
        Assert.InRange(G.Muzik.volume, 0.3f, 0.9f);
        PlayerLoop.Run(0.6f);
        Assert.Equal(0.2f, G.Muzik.volume);
    }

    [Fact]
    public void RateGameOpensTheStorePage()
    {
        Assert.Contains("Opening market://details", Printed(G.RateGame));
    }

    [Fact]
    public void GoHomeLoadsHomeAfterASecond()
    {
        Load("Intro", 3.1f);
        G.GoHome();
        // Loading StuntMap right after GoHome does not cancel the Home load, which still arrives
        // about a second after GoHome.
        Load("StuntMap", 0.1f);
        Assert.NotNull(Find<LevelManager>());
        PlayerLoop.Run(0.8f);
        Assert.Null(Find<HomeManager>());
        PlayerLoop.Run(0.2f);
        Assert.NotNull(Find<HomeManager>());
    }

    [Fact]
    public void TricksScoreOncePerJumpAndHalfTricksNeverCarryOver()
    {
        Load("StuntMap", 0.1f);
        LevelManager level = Find<LevelManager>();
        DegreeTracker car = Find<DegreeTracker>();
        // Sets the car's yaw and roll, then runs one frame so the new angles are seen.
        void Turn(float y, float z)
        {
            car.transform.localEulerAngles = new Vector3(0, y, z);
            PlayerLoop.Frame();
        }

        car.StartJump();
        // Two swings of roll between 160 and 340 must score a single trick of 500; StopJump is
        // expected to give 12 with the car at z -12.
        Turn(0, 160);
        Turn(0, 340);
        Turn(0, 160);
        Turn(0, 340);
        car.transform.position = new Vector3(0, 0, -12);
        Assert.Equal(12f, car.StopJump());
        Assert.Equal(500, level.Score);

        Turn(0, 0);
        car.StartJump();
        // Yaw 160 then 40 scores nothing; 160, 300 and 330 then complete a yaw trick for another
        // 500.
        Turn(160, 0);
        Turn(40, 0);
        Assert.Equal(500, level.Score);
        Turn(160, 0);
        Turn(300, 0);
        Turn(330, 0);
        Assert.Equal(1000, level.Score);

        Turn(0, 0);
        car.StartJump();
        // A half roll is ended by StopJump, and the next jump's 340 must not complete it, so the
        // score stays at 1000.
        Turn(0, 160);
        Turn(0, 100);
        car.StopJump();
        Turn(0, 0);
        car.StartJump();
        Turn(0, 340);
        Assert.Equal(1000, level.Score);
    }

    [Fact]
    public void LevelEditorPagesHoldEightButtonsAndWrapBothWays()
    {
        Load("LevelEditor", 0.1f);
        LevelEditor editor = Find<LevelEditor>();
        // 17 pieces at 8 buttons a page give pages of 8, 8 and 1, the last holding Piece17's
        // label.
        Assert.Equal(3, editor.Pages.Count);
        Assert.Equal(new[] { 8, 8, 1 }, editor.Pages.Select(p => p.transform.childCount));
        Assert.Equal("Piece17", editor.Pages[2].transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("1/3", editor.PanelLabel.text);
        // Going back from page 1 wraps to 3 and shows only that page; going forward from 3 wraps
        // to 1.
        editor.ShowPrevPanel();
        Assert.Equal("3/3", editor.PanelLabel.text);
        Assert.Equal(new[] { false, false, true }, editor.Pages.Select(p => p.activeSelf));
        editor.ShowNextPanel();
        Assert.Equal("1/3", editor.PanelLabel.text);
        Assert.True(editor.Pages[0].activeSelf);
    }
}
