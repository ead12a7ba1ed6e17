/// <summary>
/// 点金手
/// </summary>
public class Data_JiXun : Data_Base
{
    /// <summary>
    /// The request holds only the character id; the result comes back in Data_JiXun_R.
    /// </summary>
    public int characterId
    {
        get;
        set;
    }
}
