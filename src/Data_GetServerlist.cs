/// <summary>
/// 获取服务器列表
/// </summary>
public class Data_GetServerlist:Data_Base
{
}
