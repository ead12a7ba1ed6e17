/*
 * Shows a trimmed text message and stores one callback, which onClick runs if set before asking
 * Globals to hide the warning.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MessageBoxView : MonoBehaviour {
    public Text labelText;
    //按钮一回调
    private Action m_BtnCallback = null;

    public void show(string sText, Action callback)
    {
        m_BtnCallback = callback;
        labelText.text = sText.Trim();
    }

    public void onClick() {
        if (m_BtnCallback != null)
        {
            m_BtnCallback();
        }

        Globals.It.HideWarn();
    }
    void maskClick()
    {
    }
}
