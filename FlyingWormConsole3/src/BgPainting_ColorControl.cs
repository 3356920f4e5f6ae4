using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The colour table of Color.json: each ColorType's 0-255 Red, Green and Blue as a Color.
/// </summary>
public class BgPainting_ColorControl
{
    private static Dictionary<int, Color> m_bgColors = new Dictionary<int, Color>();

    public static void SetBgColorAll()
    {
        m_bgColors.Clear();
        foreach (BgColor bgColor in ParameterData.bgColors)
        {
            m_bgColors[bgColor.ColorType] = new Color(bgColor.Red / 255f, bgColor.Green / 255f, bgColor.Blue / 255f);
        }
    }

    /// <summary>
    /// A ColorType missing from the table gives white.
    /// </summary>
    public static Color GetBGColor(int id)
    {
        Color color;
        return m_bgColors.TryGetValue(id, out color) ? color : Color.white;
    }
}
