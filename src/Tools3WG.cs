using UnityEngine;
using DG.Tweening;

/// <summary>
/// Canvas helpers: fade a panel in or out.
/// </summary>
public class Tools3WG
{
    /// <summary>
    /// Fades the canvas in to alpha 1 after the delay and lets it take clicks. With activate, its
    /// GameObject is switched on first.
    /// </summary>
    public static void ShowMeThatFuckingCanvas(CanvasGroup cg, bool activate, float delay, float duration)
    {
        if (activate)
        {
            cg.gameObject.SetActive(true);
        }
        cg.DOFade(1, duration).SetDelay(delay).OnComplete(() =>
        {
            cg.interactable = true;
            cg.blocksRaycasts = true;
        });
    }

    /// <summary>
    /// Stops the canvas taking clicks at once and fades it out to alpha 0 after the delay. With
    /// activate, its GameObject is switched off once hidden.
    /// </summary>
    public static void HideMeThatFuckingCanvas(CanvasGroup cg, bool activate, float delay, float duration)
    {
        cg.interactable = false;
        cg.blocksRaycasts = false;
        cg.DOFade(0, duration).SetDelay(delay).OnComplete(() =>
        {
            if (activate)
            {
                cg.gameObject.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Hides the first canvas, then shows the second.
    /// </summary>
    public static void HideThenShow(CanvasGroup hide, CanvasGroup show)
    {
        HideMeThatFuckingCanvas(hide, true, 0, 0.25f);
        ShowMeThatFuckingCanvas(show, true, 0.25f, 0.25f);
    }
}
