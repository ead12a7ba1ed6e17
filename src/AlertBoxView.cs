/*
 * Shows a one-button message with trimmed text; onClick runs the stored callback, if any, before
 * HideAlert, while onClose only calls HideAlert.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class AlertBoxView : MonoBehaviour {
	public Text labelText;
	private Action m_BtnCallback;

	public void show(string sText, Action callback) {
		m_BtnCallback = callback;
		labelText.text = sText.Trim();
	}

	public void onClick() {
		if (m_BtnCallback != null) {
			m_BtnCallback();
		}

		Globals.It.HideAlert();
	}
	
	private void maskClick() {
	}

	public void onClose() {
		Globals.It.HideAlert();
	}
}
