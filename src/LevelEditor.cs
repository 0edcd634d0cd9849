/*
 * Builds a paged list of buttons, one per entry in Prefabs and eight per page, and shows one page
 * at a time with a position label. CreatePanels makes all pages and buttons up front.
 * PrepareInterface then hides them and shows the current page, and ShowNextPanel and ShowPrevPanel
 * step through pages with wrap-around.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelEditor : MonoBehaviour
{
    public Object[] Prefabs;
    public GameObject PagePrefab;
    public Transform PanelContainer;
    public GameObject BtPrefab;
    public List<GameObject> Pages = new List<GameObject>();
    public Text PanelLabel;

    int itemParPage = 8;
    int CurrentPanelDisplayed;
    float NbPage;

    void Start()
    {
        CreatePanels();
        PrepareInterface();

    }

    void PrepareInterface()
    {
        //Clean Previous Page
        Debug.Log("Cleaning Pages");
        foreach (GameObject go in Pages)
        {
            go.gameObject.SetActive(false);
        }

        DisplayPanelText();

    }

    void CreatePanels()
    {
        //Create Pages
        float calc = (float)Prefabs.Length / itemParPage;
        // Pages round up: 19 prefabs give 19 / 8 = 2.375, so 3 pages holding 8, 8 and 3 buttons.
        NbPage = Mathf.Ceil(calc);
        Debug.Log(Prefabs.Length + " Prefab : donc " + NbPage + " Page divided " + calc);
        int indexPrefab = 0;

        for (int i = 0; i < NbPage; i++)
        {
            GameObject page = Instantiate(PagePrefab) as GameObject;
            page.transform.SetParent(PanelContainer, false);
            Pages.Add(page);

            for (int j = 0; j < itemParPage; j++)
            {
                //If excced the number of prefabs then output script
                if (indexPrefab > Prefabs.Length - 1)
                {
                    // Returning ends CreatePanels entirely. This can only happen on the last page,
                    // because the page count was rounded up from the prefab count.
                    Debug.Log("Exiting");
                    return;
                }

                GameObject go = Instantiate(BtPrefab) as GameObject;
                go.transform.GetChild(0).GetComponent<Text>().text = Prefabs[indexPrefab].name;
                go.transform.SetParent(page.transform, false);

                indexPrefab++;
            }


        }

    }

    public void ShowNextPanel()
    {


        HideAllPanels();

        CurrentPanelDisplayed++;

        // NbPage holds a whole number after Ceil, so this float comparison matches exactly one
        // step past the last page.
        if (CurrentPanelDisplayed == NbPage)
        {
            CurrentPanelDisplayed = 0;
        }

        DisplayPanelText();
    }

    public void ShowPrevPanel()
    {

        HideAllPanels();

        CurrentPanelDisplayed--;

        if (CurrentPanelDisplayed < 0)
        {
            // Stepping back from the first page wraps to the last, index NbPage - 1.
            CurrentPanelDisplayed = (int)NbPage - 1;
        }

        DisplayPanelText();

    }

    void HideAllPanels()
    {
        foreach (GameObject go in Pages)
        {
            go.gameObject.SetActive(false);
        }
    }

    public void DisplayPanelText()
    {
        Pages[CurrentPanelDisplayed].gameObject.SetActive(true);
        // The label is one-based: the second of three pages reads 2/3.
        PanelLabel.text = (CurrentPanelDisplayed + 1) + "/" + NbPage;
    }



}
