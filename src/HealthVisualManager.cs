/*
 * Shows the player's health as a light whose scale follows the remaining fraction of maximum
 * health. On Android builds extra light sprites get the same scale. Hearts at indexes from
 * remainingHealth upward are hidden: those past maxHealth vanish instantly and the rest dissolve.
 */
using System.Collections.Generic;
using Assets.Scripts.Utilities;
using DG.Tweening;
using Coffee.UIExtensions;
using UnityEngine;

public class HealthVisualManager : MonoBehaviour
{
    public List<UIDissolve> Hearts;
    public Transform HealthLight;

    public float MinSize;
    public float MaxSize = 4;

    public float LightAnimationDuration = 1;
    public float HearthAnimationDuration = 1;

    public bool isAndroidBuild;
    public Transform[] lightSprites;

    public void UpdateHealth(int remainingHealth, int maxHealth)
    {
        // The float cast avoids integer division. A maxHealth of zero gives an infinite or NaN
        // fraction.
        float healthPercentage = (float) remainingHealth / maxHealth;
        
        // For example, with MinSize 0, MaxSize 4 and 2 of 4 health remaining, the size is 2.
        var size = MathHelper.Lerp(MinSize, MaxSize, healthPercentage);
        HealthLight.DOScale(new Vector3(size, size, size), LightAnimationDuration);

        if (isAndroidBuild)
        {
            foreach (Transform lightSprite in lightSprites)
            {
                lightSprite.DOScale(new Vector3(size, size, size), LightAnimationDuration);
            }
        }

        // The loop walks down from the last heart to index remainingHealth, so hearts below that
        // index are never touched and none are restored here.
        for (int i = Hearts.Count-1; i > remainingHealth - 1; i--)
        {
            var heart = Hearts[i];

            // Slots beyond maxHealth are hidden instantly without animating. Hearts already
            // inactive or dissolving are skipped, so each one dissolves only once.
            if (i > maxHealth - 1)
            {
                heart.effectFactor = 1;
                heart.gameObject.SetActive(false);
            }
            else if (heart.gameObject.activeSelf && heart.effectFactor == 0)
            {
                DOTween.To(x=> heart.effectFactor = x, 0f, 1f, HearthAnimationDuration)
                    .OnComplete(() => heart.gameObject.SetActive(false));
            }
        }
    }
}
