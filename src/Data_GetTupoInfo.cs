/// <summary>
/// 获取突破信息
/// </summary>
public class Data_GetTupoInfo:Data_Base
{
    /// <summary>
    /// Both the character and the hero are sent, so the info is per hero.
    /// </summary>
    public int characterId { get; set; }
    public int heroid { get; set; }
}
