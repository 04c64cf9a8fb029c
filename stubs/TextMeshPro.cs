// Stand-in for TextMeshPro (TMPro): the text and dropdown values that the scripts read and write.
// Not TextMeshPro's code: written from what the game's scripts call.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
    }

    /// <summary>value: the selected option's index; -1 while a placeholder shows nothing selected.</summary>
    public class TMP_Dropdown : Behaviour
    {
        public int value;
    }
}
