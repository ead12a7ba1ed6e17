/*
 * Shows a gold amount as formatted by changeunit on the player's proMain.
 */
using UnityEngine;
using UnityEngine.UI;
public class golditem : MonoBehaviour {
    public Text goldtext;
    public void SetData(int gold)
    {
        goldtext.text=Globals.It.MainPlayer.proMain.changeunit(gold);
    }
}
