using UnityEngine;

/// <summary>
/// Keeps the current level's score.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public int Score;

    public void AddScore(int points)
    {
        Score += points;
        Debug.Log("Score: " + Score);
    }
}
