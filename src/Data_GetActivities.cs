/// <summary>
/// 获取活动
/// </summary>
public class Data_GetActivities:Data_Base
{
    /// <summary>
    /// Only the character id is sent.
    /// </summary>
    public int characterId { get; set; }
}
