/*
 * Drives music pitch and volume from game state. During play, Update eases the enemy's adjusted
 * time percentage and lerps pitch from StartPitch to EndPitch. Black-hole, tutorial and game-over
 * states suspend that. A black hole tweens pitch to BlackHoleStartPitch, then swings between the
 * two black-hole pitches until ExitBlackHole stops it.
 */
using Assets.Scripts.Utilities;
using UnityEngine;

public class AudioPitchTimer : MonoBehaviour
{
    public AudioSource Aud;
    public float StartPitch;
    public float EndPitch;
    public float BlackHoleStartPitch;
    public float BlackHoleEndPitch;
    public float TutorialPitch;
    public float EndGamePitch;

    public float GameVolume;
    public float MenuVolume;

    private bool _isInBlackHole = false;
    private bool _isInTutorial = false;
    private bool _isGameOver = false;

    /// <summary>
    /// Holds whichever black-hole tween is running, so ExitBlackHole can kill it.
    /// </summary>
    private DG.Tweening.Tweener _animation;

    void Update()
    {
        if (!_isInBlackHole && !_isInTutorial && !_isGameOver)
        {
            var easedTime = MathHelper.EaseInOutQuad(Enemy.Instance.CurrentTimePercentageAdjusted());
            Aud.pitch = Mathf.Lerp(StartPitch, EndPitch, easedTime);
        }
    }

    public void StartBlackHole()
    {
        _isInBlackHole = true;
        _animation = DG.Tweening.DOTween.To(x => Aud.pitch = x, EndPitch, BlackHoleStartPitch, 0.7f).OnComplete(InsideBlackHole);
    }

    private void InsideBlackHole()
    {
        _animation = DG.Tweening.DOTween.To(x => Aud.pitch = x, BlackHoleStartPitch, BlackHoleEndPitch, 1f).OnComplete(() =>
        {
            // The return leg calls InsideBlackHole again, so the swing repeats until killed.
            _animation = DG.Tweening.DOTween.To(x => Aud.pitch = x, BlackHoleEndPitch, BlackHoleStartPitch, 1f).OnComplete(InsideBlackHole);
        });
    }

    public void ExitBlackHole()
    {
        if (_animation != null)
        {
            _animation.Kill();
            _animation = null;
        }
        // Update stays suspended until this tween finishes, so the lerp resumes only once pitch is
        // back at StartPitch.
        DG.Tweening.DOTween.To(x => Aud.pitch = x, Aud.pitch, StartPitch, 0.7f).OnComplete(() => _isInBlackHole = false);
    }

    public void IsTutorialScreen(bool isInTut)
    {
        _isInTutorial = isInTut;
        Aud.pitch = TutorialPitch;
        Aud.volume = isInTut ? MenuVolume : GameVolume;
    }

    public void IsGameOverScreen()
    {
        _isGameOver = true;
        Aud.pitch = EndGamePitch;
        Aud.volume = MenuVolume;
    }
}
