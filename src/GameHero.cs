using UnityEngine;


public class GameHero : MonoBehaviour {

	GameObject heroobj;

	public void SetData(HeroJson hero)
	{
		// The head prefab lives at Heads/<templateid>/<templateid>; Load returns null otherwise,
		// and no head is shown.
		heroobj = (GameObject)Resources.Load("Heads/" + hero.templateid + "/" + hero.templateid);
		if (heroobj != null)
		{
			GameObject child = Instantiate(heroobj); 
			child.transform.SetParent(transform);
			child.transform.localScale = new Vector3(1, 1, 1);
			
			RectTransform rt = child.GetComponent<RectTransform>();
			// A zero sizeDelta with stretched anchors makes the head fill its parent.
			rt.sizeDelta = new Vector2(0, 0);
		}
	}
	
}
