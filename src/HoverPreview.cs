/*
 * Enlarges a hovered card in place and restores it when the pointer leaves. A static field tracks
 * the one card currently previewed, so starting a preview first stops any other. Previews can be
 * switched off per card or globally, and switching one off stops it at once. Starting and stopping
 * a preview through the global path also tells Player which card ID to preview or clear.
 */
using DG.Tweening;
using UnityEngine;

public class HoverPreview : MonoBehaviour
{
    public GameObject HoverWrapper;
    public CardLocation Location;
    public BoxCollider CardCollider;
    public Vector3 TargetOffset;
    public float TargetScale;
    public bool EnablePreview;


    /// <summary>
    /// Set by the mouse events and read across all instances by PreviewingInProgress.
    /// </summary>
    public bool OverCollider { get; set; }

    /// <summary>
    /// Awake sets the stored start values to the local origin, unit scale and no rotation, which
    /// are what previews restore to.
    /// </summary>
    private Vector3 _startPosition;
    private Vector3 _startScale;
    private Vector3 _startRotation;

    /// <summary>
    /// The single preview shared by all instances, or null when nothing is previewed.
    /// </summary>
    private static HoverPreview _currentlyViewing = null;
    private static bool _allPreviewsEnabled = true;

    public bool ThisPreviewEnabled
    {
        get => _thisPreviewEnabled;
        set
        {
            _thisPreviewEnabled = value;
            if (!_thisPreviewEnabled)
            {
                StopThisPreview();
            }
        }
    }
    public static bool AllPreviewsEnabled
    {
        get => _allPreviewsEnabled;
        set
        {
            _allPreviewsEnabled = value;
            if (!_allPreviewsEnabled)
            {
                StopAllPreviews();
            }
        }
    }
    
    public GameObject CardBackgroundScroll;
    public GameObject CardBackgroundScroll2;

    public static float AnimationInTime = 0.3f;
    public static float AnimationOutTime = 0.1f;
    
    private bool _thisPreviewEnabled = false;

    private void Awake()
    {
        _startRotation = Vector3.zero;
        _startPosition = Vector3.zero;
        _startScale = Vector3.one;
        // Assigning through the property means a card that starts disabled also runs
        // StopThisPreview.
        ThisPreviewEnabled = EnablePreview;
    }

    private void OnMouseEnter()
    {
        OverCollider = true;
        if (AllPreviewsEnabled && ThisPreviewEnabled)
        {
            PreviewThisCard();
        }
    }

    private void OnMouseExit()
    {
        OverCollider = false;
        // This card's flag was just cleared, so the check only finds other enabled cards under the
        // pointer. If there is one, the current preview is left to it.
        if (!PreviewingInProgress())
        {
            StopAllPreviews();
        }
    }


    private void PreviewThisCard()
    {
        
        // Clearing the previous preview first also sends PreviewCardEffect false for its card.
        StopAllPreviews();
        Location.BringToFront();
        _currentlyViewing = this;

        // Only the y of TargetOffset is used, as a world height, while the wrapper keeps its world
        // x and z.
        var previewPosition = new Vector3(HoverWrapper.transform.position.x, TargetOffset.y, HoverWrapper.transform.position.z);
        HoverWrapper.transform.DOMove(previewPosition, AnimationInTime).SetEase(Ease.OutQuint);
        HoverWrapper.transform.DOScale(_startScale * TargetScale, AnimationInTime).SetEase(Ease.OutQuint);
        HoverWrapper.transform.DORotate(
            Vector3.zero,
            AnimationInTime).SetEase(Ease.OutQuint);

        // This card's game object needs an IDHolder component, or this line throws.
        Player.Instance.PreviewCardEffect(GetComponent<IDHolder>().UniqueID, true);
        CardBackgroundScroll.SetActive(true);
        CardBackgroundScroll2.SetActive(true);
    }

    private void StopThisPreview()
    {
        // DOComplete finishes any running tweens, so the restore tweens start from their end
        // values.
        HoverWrapper.transform.DOComplete();
        Location.SetHandSortingOrder();
        HoverWrapper.transform.DOLocalMove(_startPosition, AnimationOutTime).SetEase(Ease.OutQuint);
        HoverWrapper.transform.DOScale( _startScale, AnimationOutTime).SetEase(Ease.OutQuint);
        HoverWrapper.transform.DOLocalRotate(_startRotation, AnimationOutTime).SetEase(Ease.OutQuint);
        
        CardBackgroundScroll.SetActive(false);
        CardBackgroundScroll2.SetActive(false);
        if (_currentlyViewing == this)
        {
            _currentlyViewing = null;
        }
    }

    private static void StopAllPreviews() 
    { 
        if (_currentlyViewing != null)
        {
            _currentlyViewing.HoverWrapper.transform.DOComplete();
            _currentlyViewing.Location.SetHandSortingOrder();
            _currentlyViewing.HoverWrapper.transform.DOLocalMove(_currentlyViewing._startPosition, AnimationOutTime).SetEase(Ease.OutQuint);
            _currentlyViewing.HoverWrapper.transform.DOScale( _currentlyViewing._startScale, AnimationOutTime).SetEase(Ease.OutQuint);
            _currentlyViewing.HoverWrapper.transform.DOLocalRotate(_currentlyViewing._startRotation, AnimationOutTime).SetEase(Ease.OutQuint);
            _currentlyViewing.CardBackgroundScroll.SetActive(false);
            _currentlyViewing.CardBackgroundScroll2.SetActive(false);
            Player.Instance.PreviewCardEffect(_currentlyViewing.gameObject.GetComponent<IDHolder>().UniqueID, false);
            _currentlyViewing = null;
        }
    }

    private static bool PreviewingInProgress()
    {
        if (!AllPreviewsEnabled)
        {
            return false;
        }

        // Scans every active HoverPreview each time the pointer leaves a card.
        foreach (var card in GameObject.FindObjectsOfType<HoverPreview>())
        {
            
            if (card.OverCollider && card.ThisPreviewEnabled)
            {
                return true;
            }
        }

        return false;
    }
}
