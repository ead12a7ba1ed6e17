/// <summary>
/// 获取签到信息
/// </summary>
public class Data_GetSignInfo:Data_Base
{
    /// <summary>
    /// Only the character id is sent.
    /// </summary>
    public int characterId { get; set; }
}
