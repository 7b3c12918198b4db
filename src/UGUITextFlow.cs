using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text that writes its string in a character at a time over game time.
/// </summary>
public class UGUITextFlow : Text
{
    [SerializeField]
    private float charTime = 0.05f;

    private string m_flowText = "";
    private float m_elapse;

    public void SetFlowText(string str)
    {
        m_flowText = str;
        m_elapse = 0;
        text = "";
    }

    void Update()
    {
        if (text.Length >= m_flowText.Length)
            return;

        m_elapse += Time.deltaTime;
        text = m_flowText.Substring(0, System.Math.Min(m_flowText.Length, (int)(m_elapse / charTime)));
    }
}
