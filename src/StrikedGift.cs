using UnityEngine;

/// <summary>
/// Shows a gift's strike once that gift has been claimed.
/// </summary>
public class StrikedGift : MonoBehaviour
{
    /// <summary>
    /// Index in GlobalsSingleton.GiftList.
    /// </summary>
    public int GiftIndex;
    public GameObject Strike;

    void Start()
    {
        CheckStrike();
    }

    public void CheckStrike()
    {
        Strike.SetActive(GlobalsSingleton.Instance.GiftList[GiftIndex]);
    }
}
