/*
 * Singleton holding game-over state and scene changes. Reload and main menu loads wait, in 0.5 s
 * polls, until no DOTween tween is active, then clear DOTween and load; the next-level load clears
 * and loads at once. GameOver sets the flag and collider immediately and shows the win or lose
 * screen 1.5 s later.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverManager : MonoBehaviour
{
    public static GameOverManager Instance { get; private set; }

    public bool GameIsOver = false;

    public bool IsLastLevel;
    
    private bool _playerWon = false;

    public GameObject GameOverCollider;
    public GameObject OverlayBackground;
    public GameObject WinScreen;
    public GameObject LoseScreen;

    public bool WebGLBuild;

    private void Awake()
    {
        // A duplicate removes only this component; its game object stays.
        if (Instance != null && Instance != this)
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }

    private void Start()
    {
        _playerWon = false;
    }

    void Update()
    {
    }

    private void LoadScene(int sceneIndex)
    {
        // While tweens run, the load is retried through the coroutine until none are active.
        if (DOTween.TotalActiveTweens() > 0)
        {
            StartCoroutine(WaitForTweenEndToLoadScene(sceneIndex));
        }
        else
        {
            // Kills all tweens and clears DOTween's pools before the scene changes.
            DOTween.Clear(true);
            SceneManager.LoadScene(sceneIndex);
        }
    }
    
    public void ReloadLevel()
    {
        LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void BackToMainMenu()
    {
        LoadScene(0);
    }
    
    public void GoToNextLevel()
    {
        DOTween.Clear(true);
        // Loads the scene at the next build index without waiting for active tweens.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    
    public void GameOver(bool hasPlayerWon)
    {
        GameIsOver = true;
        _playerWon = hasPlayerWon;
        GameOverCollider.SetActive(true);
        StartCoroutine(GameOverScreen());
    }
    
    IEnumerator GameOverScreen()
    {
        // The collider is already active from GameOver; only the overlay and result screens wait.
        yield return new WaitForSeconds(1.5f);
        
        OverlayBackground.SetActive(true);
        if (_playerWon)
        {
            LoseScreen.SetActive(false);
            WinScreen.SetActive(true);
        }
        else
        {
            LoseScreen.SetActive(true);
            WinScreen.SetActive(false);
        }
    }
    
    IEnumerator WaitForTweenEndToLoadScene(int sceneIndex)
    {
        // Rechecks after half a second via LoadScene, which may start another wait.
        yield return new WaitForSeconds(0.5f);
        LoadScene(sceneIndex);
    }
}
