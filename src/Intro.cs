using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour {


    private string SaveSlot;
    public bool FirstRun = true;

	// Use this for initialization
	void Start () {
        // Read before anything else, because both the load and the first save use this slot.
        SaveSlot = MyGlobals.SaveSlot;

        //Changing FrameRate to 40 helps keep CPU at 38c and prevent overheating on mobile devices
        Application.targetFrameRate = 40;

        //Save File Test   
        if (ES2.Exists(SaveSlot))
        {
            Debug.Log("La Sauvegarde existe ");

            //Loads how many times user launched the game from the file
            ES2.Load<GlobalsSingleton>(SaveSlot);
            // The loaded values replace GlobalsSingleton's defaults, and this run then counts as a
            // repeat launch.
            FirstRun = false;
        }
        else//If no file were found, create one
        {
            Debug.Log("La Sauvegarde N'existe pas ! ");
            // On first run the defaults are written, so later launches find a file to load.
            ES2.Save<GlobalsSingleton>(GlobalsSingleton.Instance, SaveSlot);
            FirstRun = true;
        }

        GoogleMobileAd.Init();

        // Started by name, so the string must match the method name exactly.
        StartCoroutine("loadscene");
	
	}

    /// <summary>
    /// After 3 seconds, this function counts the launch, saves progress, picks the controller type and loads the first scene/menu
    /// </summary>
    /// <returns></returns>
    IEnumerator loadscene()
    {
        yield return new WaitForSeconds(3f);



        // The first run adds no launch. Only later runs increment NbGameLaunched.
        if (FirstRun)
        {
            FirstRun = true;
        }
        //Otherwise count one more launch
        else
        {
            GlobalsSingleton.Instance.NbGameLaunched++;
        }

        // Saves after the launch count changes, so the count survives the scene change.
        GlobalsSingleton.Instance.SaveProgress();

        //Select controller type based on the device which game is running on.
        if (Application.platform == RuntimePlatform.Android)
        {
            // Only Android gets mobile controls. Every other platform gets keyboard controls.
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        }
        else
        {
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Keyboard;
        }

        SceneManager.LoadScene("Home");
    }

}   
