/*
 * Holds the inspector-assigned UI objects of the three sliders: handles, area strips, their
 * preview copies and glow objects. EnemyVisual pairs each area with the preview at the same array
 * index and expects at least three of each.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyVisualReferences : MonoBehaviour
{
    [Header("Slider elements")]
    public RectTransform Bar1Handle;
    public RectTransform Bar2Handle;
    public RectTransform Bar3Handle;
    public RectTransform[] Bar1Areas;
    public RectTransform[] Bar2Areas;
    public RectTransform[] Bar3Areas;

    [Header("Preview elements")]
    public RectTransform Bar1PreviewHandle;
    public RectTransform Bar2PreviewHandle;
    public RectTransform Bar3PreviewHandle;
    public RectTransform[] Bar1PreviewAreas;
    public RectTransform[] Bar2PreviewAreas;
    public RectTransform[] Bar3PreviewAreas;

    [Header("Glows")]
    public GameObject[] Bar1Glows;
    public GameObject[] Bar2Glows;
    public GameObject[] Bar3Glows;
}
