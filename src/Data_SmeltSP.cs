/// <summary>
/// Sends characterId with an int array spid, so several ids fit in one message.
/// </summary>
public class Data_SmeltSP:Data_Base
{
    public int characterId { get; set; }
    public int[] spid { get; set; }
}
