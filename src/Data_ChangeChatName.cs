//改名字
public class Data_ChangeChatName : Data_Base
{
    /// <summary>
    /// Spelled characterid, all lowercase, unlike characterId in the sibling Data_ classes.
    /// </summary>
    public int characterid { get; set; }
    public string name { get; set; }
}
