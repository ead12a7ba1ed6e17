/*
 * Short success popup: show sets the trimmed text. Half a second after Start, close sets a flag,
 * and the next FixedUpdate then asks Globals to hide the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuccessView : MonoBehaviour {
    public Text labelText;
    private bool isfinsh = false;

    void Start ()
    {
        Invoke("close", 0.5f);
    }

    void FixedUpdate ()
    {
        if(isfinsh)
        {
            Globals.It.HideSuccess();
        }
    }

    public void show (string sText)
    {
        labelText.text = sText.Trim();
    }

    public void close()
    {
        isfinsh = true;
    }

    void maskClick()
    {
    }
}
