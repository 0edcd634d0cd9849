using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the achievements panel for GlobalsSingleton.SelectedLevel: its stars and the stars still
/// needed to unlock the next level.
/// </summary>
public class AchievmentsManager : MonoBehaviour
{
    public Text LevelTxt;
    public Text StarsTxt;
    public Text StarsNeededTxt;
    public int StarsPerLevel = 3;

    public static AchievmentsManager Instance
    {
        get
        {
            return FindObjectOfType<AchievmentsManager>();
        }
    }

    public void RefreshTxts()
    {
        int level = GlobalsSingleton.Instance.SelectedLevel;
        // -1 means never played, which has no stars.
        int stars = GlobalsSingleton.Instance.LevelStars[level];
        if (stars < 0)
        {
            stars = 0;
        }
        LevelTxt.text = "Level " + (level + 1);
        StarsTxt.text = stars + "/" + StarsPerLevel;
        StarsNeededTxt.text = (StarsPerLevel - stars) + " more stars unlock the next level";
    }
}
