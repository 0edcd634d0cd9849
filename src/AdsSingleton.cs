using UnityEngine;

/// <summary>
/// Shows the AdMob banner and interstitial ads.
/// </summary>
public class AdsSingleton : MonoBehaviour
{
    private static AdsSingleton m_Instance = null;

    /// <summary>
    /// The scene's AdsSingleton, else a new one kept across scenes.
    /// </summary>
    public static AdsSingleton Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(AdsSingleton)) as AdsSingleton;

                if (m_Instance == null)
                {
                    m_Instance = new GameObject("AdsSingleton").AddComponent<AdsSingleton>();
                    DontDestroyOnLoad(m_Instance);
                }
            }
            return m_Instance;
        }
    }

    public void LoadSmartBanner()
    {
        GoogleMobileAd.LoadBanner();
    }

    public void ShowSmartBanner()
    {
        GoogleMobileAd.ShowBanner();
    }

    public void ShowInterScrenBanner()
    {
        GoogleMobileAd.ShowInterstitialAd();
    }
}
