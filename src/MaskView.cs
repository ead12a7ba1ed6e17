/*
 * Half a second after Start, close sets a flag, and each later FixedUpdate then calls HideMask.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaskView : MonoBehaviour {
	private bool isfinsh;

	// Use this for initialization
	void Start () {
		Invoke ("close", 0.5f);
	}
	void FixedUpdate(){
		if (isfinsh) {
			Globals.It.HideMask ();
		}

	}
	public void close(){
		isfinsh = true;
	}
	void maskClick(){
		
	}
}
