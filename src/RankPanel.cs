/*
 * Rank panel of the arena screen: SetData fills the player's own row from the arena info cached by
 * ArenaView, and setRankList rebuilds the list from a rank-list reply.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankPanel : MonoBehaviour {

    public Text myrank;
    public Text myname;
    public Text myjf;
    public Text mywinnum;
    public GridLayoutGroup grid;
    public GameObject rankobj;

	public void SetData(Data_GetArenaInfo_R.Data data)
    {
        myrank.text = data.rank.ToString();
        myname.text = Globals.It.MainPlayer.proMain.sRoleName;
        myjf.text = data.jf.ToString();
        mywinnum.text = data.winnum.ToString() + "连胜" ;
    }
    /// <summary>
    /// Clears the old rows and then adds one rankobj instance per entry, in the order they arrive;
    /// an empty list leaves the grid empty.
    /// </summary>
    public void setRankList(Data_GetRankList_R.Data data)
    {
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < data.ranklist.Length; i++)
        {
            GameObject newRank = Instantiate(rankobj);
            Rank newr = newRank.GetComponent<Rank>();
            newr.SetData(data.ranklist[i].rank, data.ranklist[i].name,
                data.ranklist[i].jf, data.ranklist[i].winnum);
            newRank.transform.SetParent(grid.transform);
            // Resets the scale after reparenting, because SetParent keeps the world scale and
            // would distort the row.
            newRank.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
	
}
