/*
 * Uses a server-time reply of type 2 to settle online gold; other types are ignored. When proMain
 * holds a saved server time, it measures the time since then and sends a PlayerStat message with
 * the new gold. It then clears the saved time, so one saved time yields at most one such message.
 */
using UnityEngine;

/// <summary>
/// 获取服务器时间
/// </summary>
public class GetServerTimeProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetServerTime;
        }
    }

    public GetServerTimeProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetServerTime_R recive_info = Globals.ToObject<Data_GetServerTime_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.type == 2)
            {
                if (Globals.It.MainPlayer.proMain.servertime != string.Empty)
                {
                    System.TimeSpan offset = System.Convert.ToDateTime(recive_info.time) - System.DateTime.Now;
                    double offsetSeconds = offset.TotalSeconds;
                    Debug.Log(offsetSeconds);

                    System.DateTime lastTime = System.Convert.ToDateTime(Globals.It.MainPlayer.proMain.servertime);
                    // Subtracting the server-minus-local offset from the server time gives back
                    // the local clock at the offset step. So elapsed is local now minus the saved
                    // server time.
                    System.DateTime nowTime = System.Convert.ToDateTime(recive_info.time).AddSeconds(-offsetSeconds);
                    System.TimeSpan elapsed = nowTime - lastTime;
                    Debug.Log(elapsed.TotalSeconds);

                    Globals.It.ShowWaiting();
                    // The new gold is the old amount, plus elapsed seconds times iclggold rounded
                    // to the nearest int, plus one more iclggold. For example, 50 + 100 s × 2 + 2
                    // = 252. Convert.ToInt32 throws if the product exceeds int range.
                    Data_PlayerStat data = new Data_PlayerStat()
                    {
                        characterId = Globals.It.MainPlayer.proMain.iCharacterId,
                        onlinegold = Globals.It.MainPlayer.proMain.onlinegold + System.Convert.ToInt32(elapsed.TotalSeconds * Globals.It.MainPlayer.proMain.iclggold) + Globals.It.MainPlayer.proMain.iclggold
                    };
                    Globals.It.SendMsg<Data_PlayerStat>(data, Const_ICommand.PlayerStat);
                }
                Globals.It.MainPlayer.proMain.servertime = string.Empty;
            }
        }
    }
}
