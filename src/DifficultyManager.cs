/*
 * A singleton that persists across scene loads and holds a number of extra seconds, set through
 * SetExtraSeconds.
 */
using UnityEngine;

public class DifficultyManager : MonoBehaviour
{
    public float ExtraSeconds = 0f;

    public static DifficultyManager Instance { get; private set; }

    private void Awake()
    {
        // Keeps only one instance
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }

    public void SetExtraSeconds(float seconds)
    {
        ExtraSeconds = seconds;
    }
}
