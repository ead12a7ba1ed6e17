/// <summary>
/// Carries only characterId, the same shape as Data_GetSignInfo and Data_GetActivities.
/// </summary>
public class Data_GetSmeltInfo:Data_Base
{
    public int characterId { get; set; }
}
