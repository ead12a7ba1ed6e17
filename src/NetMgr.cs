using UnityEngine;

/// <summary>
/// The game connection, the twin of ChatNetMgr. It starts at the server list's address; XuanFuView
/// then points sIP and iPort at the chosen server. Replies are polled in FixedUpdate and passed to
/// Globals.It.ProcessMsg.
/// </summary>
public class NetMgr : MonoBehaviour
{
    public string sIP = "127.0.0.1";
    public int iPort = 11000;
    private XTcpClient m_Client;
    private System.Action m_ConnectSuccessCallBack;

    void Awake()
    {
        m_Client = new XTcpClient();
        m_Client.OnConnected += HandleM_ClientOnConnected;
        m_Client.OnDisconnected += HandleM_ClientOnLost;
        m_Client.OnError += HandleM_ClientOnLost;
    }

    void HandleM_ClientOnConnected(object sender, DSCClientConnectedEventArgs e)
    {
        if (m_ConnectSuccessCallBack != null)
        {
            System.Action callback = m_ConnectSuccessCallBack;
            m_ConnectSuccessCallBack = null;
            callback();
        }
    }

    /// <summary>
    /// A failed connect or a lost connection hides the spinner and shows text 5.
    /// </summary>
    void HandleM_ClientOnLost(object sender, System.EventArgs e)
    {
        Debug.LogWarning("::NetMgr lost connection");
        m_ConnectSuccessCallBack = null;
        Globals.It.HideWaiting();
        Globals.It.ShowWarn(5, null);
    }

    void FixedUpdate()
    {
        if (Connected)
        {
            Globals.It.ProcessMsg(m_Client.Loop());
        }
    }

    void OnDestroy()
    {
        Close();
    }

    public void Connect(System.Action callback)
    {
        m_ConnectSuccessCallBack = callback;
        m_Client.Connect(sIP, iPort);
    }

    public void Send(byte[] buffer)
    {
        if (buffer != null && Connected)
        {
            m_Client.Send(buffer);
        }
    }

    public void Close()
    {
        if (Connected)
        {
            m_Client.Close();
        }
    }

    public bool Connected
    {
        get { return m_Client != null && m_Client.Connected; }
    }
}
