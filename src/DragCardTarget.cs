using UnityEngine;

/// <summary>
/// Plays a card by dragging it out of the hand. While the controls are on, a card in the Hand state
/// follows the mouse from the press to the release. Released more than PlayDistance above where the
/// drag started, it is played: with no target for a NoTarget card, on the player for a
/// SpecificTarget card. Released lower, it goes back to its slot. Hover previews are off meanwhile.
/// </summary>
public class DragCardTarget : MonoBehaviour
{
    public TargetingOptions Target;
    public float PlayDistance = 10f;

    private bool _dragging;
    private Vector3 _startPosition;
    private Vector3 _pointerOffset;

    private void OnMouseDown()
    {
        if (GetComponent<CardLocation>().VisualState != VisualStates.Hand || !Player.Instance.PArea.ControlsON)
        {
            return;
        }
        _dragging = true;
        HoverPreview.AllPreviewsEnabled = false;
        _startPosition = transform.position;
        _pointerOffset = transform.position - Input.mousePosition;
    }

    private void OnMouseDrag()
    {
        if (_dragging)
        {
            transform.position = Input.mousePosition + _pointerOffset;
        }
    }

    private void OnMouseUp()
    {
        if (!_dragging)
        {
            return;
        }
        _dragging = false;
        HoverPreview.AllPreviewsEnabled = true;
        if (transform.position.y - _startPosition.y > PlayDistance)
        {
            int targetID = Target == TargetingOptions.SpecificTarget ? Player.Instance.ID : -1;
            Player.Instance.PlayASpellFromHand(GetComponent<IDHolder>().UniqueID, targetID);
        }
        else
        {
            Player.Instance.PArea.PHand.PlaceCardsOnNewSlots();
        }
    }
}
