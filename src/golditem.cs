using System;
using UnityEngine;
using UnityEngine.UI;
public class golditem : MonoBehaviour {
    public Text goldtext;
    public void SetData(int gold)
    {
        // changeunit is given a long, so the int is widened first.
        long currentGold=Convert.ToInt64(gold);
        goldtext.text=Globals.It.MainPlayer.proMain.changeunit(currentGold);
    }
}
