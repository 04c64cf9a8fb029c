/*
 * Cycles an Image's color through the colors array, also in edit mode, blending each entry toward
 * the next. Each color gets colorsCycleSpeed / colors.Length seconds. When anchor checking is on
 * and the RectTransform's horizontal anchors have no width, the image is made fully transparent
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
    
[ExecuteInEditMode]
public class ImageGlow : MonoBehaviour
{
    public bool shouldCheckAnchors = true;
    RectTransform m_transform;
    Image m_Image;
    public float colorsCycleSpeed;
    [ColorUsage(true, true)]
    public Color[] colors;
    float m_time;
    int m_curColor;
    
    void Start()
    {
        m_time = 0;
        m_curColor = 0;
        m_Image = GetComponent<Image>();
        m_transform = GetComponent<RectTransform> ();
            
    }
    // Update is called once per frame
    void Update ()
    {
        m_time += Time.deltaTime;
        // For example, with colorsCycleSpeed 3 and three colors, unitTime is 1. At m_time 1.5 the
        // index moves to 1 and t is 0.5, an even mix of colors[1] and colors[2].
        float unitTime = colorsCycleSpeed / colors.Length;
        if (m_time > (m_curColor+1) * unitTime)
        { 
            // The index advances by at most one step per frame.
            m_curColor = (m_curColor + 1) % colors.Length;
        }
        m_time %= colorsCycleSpeed;
        float thisColorTime = m_time % unitTime;
        float t = thisColorTime / unitTime;

        if (!shouldCheckAnchors || m_transform.anchorMax.x > m_transform.anchorMin.x)
            m_Image.color = lerp(colors[m_curColor], colors[(m_curColor + 1) % colors.Length], t);
        else
            m_Image.color = new Color(1, 1, 1, 0); 
    }

    Color lerp(Color min, Color max, float t)
    {
        return min + (max - min) * t;
    }
}
