/// <summary>
/// 签到
/// </summary>
public class Data_SignUp:Data_Base
{
    public int characterId { get; set; }
    /// <summary>
    /// dayid is sent together with the character id; compare it with the signinfo entries from
    /// Data_GetSignInfo_R.
    /// </summary>
    public int dayid { get; set; }
}
