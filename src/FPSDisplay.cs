/*
 * Draws a smoothed frame rate and frame time in the top-left corner using immediate-mode GUI.
 * Update keeps a running average of frame time, and OnGUI turns it into text on each GUI pass.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    /// <summary>
    /// Exponentially smoothed frame time, in seconds.
    /// </summary>
    float deltaTime = 0.0f;

    [Tooltip("This is the ratio to the height of the screen that the fps coutner will take up")]
    [Range(0, 0.2f)]
    public float _fontSize = 0.1f;

    public Color _textColor;

    void Update()
    {
        // Moves 10% of the way toward the latest frame time; for example, an average of 0.02 and a
        // 0.03 frame give 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        style.alignment = TextAnchor.UpperLeft;
        // Font height follows the screen: a 1080 px tall screen at 0.1 gives 108.
        style.fontSize = (int)(h * _fontSize);
        style.normal.textColor = _textColor;

        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;

        // Argument 1 is fps with no decimals and argument 0 is ms with one; an average of 0.02 s
        // prints 50 fps (20.0 ms).
        string text = string.Format("{1:0.} fps ({0:0.0} ms)", msec, fps);

        Rect rect = new Rect(0, 0, w, h);

        GUI.Label(rect, text, style);
    }
}
