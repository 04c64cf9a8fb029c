/*
 * Groups one player's deck, hand and health visuals with a blocking collider object and a controls
 * flag.
 */
using UnityEngine;

public class PlayerArea : MonoBehaviour
{
    public DeckVisual PDeck;
    public HandVisual PHand;
    public HealthVisualManager HealthVisual;

    public GameObject BlockPlayingCollider;

    public bool ControlsON = true;
}
