/// <summary>
/// Integer text ID constants; being consts, their values are compiled into callers.
/// </summary>
public class Const_ITextID
{
    public const int Msg_Tishi = 1;
    public const int Msg_Jinggao = 2;
}
