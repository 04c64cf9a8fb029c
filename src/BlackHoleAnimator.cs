using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the end of a turn. The music loops in the black hole and the sliders collapse; after
/// BlackHoleTime the music glides back, after ExitTime the side that was hit loses one health, and
/// after NextTurnDelay the next turn is queued. The hit waits for the glide, so a game-over pitch
/// that the hit sets is not glided away.
/// </summary>
public class BlackHoleAnimator : MonoBehaviour
{
    public float BlackHoleTime = 1.5f;
    public float ExitTime = 1f;
    public float NextTurnDelay = 1f;

    public void StartEndTurnAnimation(bool isEnemyHit)
    {
        Enemy.Instance.AudioPitch.StartBlackHole();
        Enemy.Instance.ResetVisualSliders();
        StartCoroutine(PlayEndTurn(isEnemyHit));
    }

    private IEnumerator PlayEndTurn(bool isEnemyHit)
    {
        yield return new WaitForSeconds(BlackHoleTime);
        Enemy.Instance.AudioPitch.ExitBlackHole();
        yield return new WaitForSeconds(ExitTime);
        if (isEnemyHit)
        {
            new EnemyTakeDamageCommand(1).AddToQueue();
        }
        else
        {
            new PlayerTakeDamageCommand(1).AddToQueue();
        }
        yield return new WaitForSeconds(NextTurnDelay);
        new NextTurnCommand().AddToQueue();
    }
}
