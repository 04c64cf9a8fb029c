using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a card asset on the card: its description, its images on the image slots in order, and
/// each theme's border colour and background on the border and background images of the same index.
/// </summary>
public class CardManager : MonoBehaviour
{
    public CardObject cardAsset;

    public TextMeshProUGUI DescriptionText;
    public Image[] CardImageSlots;
    public Image[] BorderImages;
    public Image[] BackgroundImages;

    public void ReadCardFromAsset()
    {
        DescriptionText.text = cardAsset.Description;
        for (int i = 0; i < CardImageSlots.Length && i < cardAsset.CardImages.Length; i++)
        {
            CardImageSlots[i].sprite = cardAsset.CardImages[i];
        }
        for (int i = 0; i < BorderImages.Length && i < cardAsset.CardThemes.Length; i++)
        {
            BorderImages[i].color = cardAsset.CardThemes[i].FrontBorderColor;
            BackgroundImages[i].sprite = cardAsset.CardThemes[i].FrontBackgroundImage;
        }
    }
}
