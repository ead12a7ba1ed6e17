/*
 * Runs one TCP client for chat. Awake builds the client and hooks its events, and Connect dials
 * sIP and iPort. While the client is connected, each FixedUpdate passes the result of Loop to
 * Globals.It.ProcessMsg. An error starts a reconnect. A connected event either fires the pending
 * success callback or sets a flag that FixedUpdate turns into a lost-connection warning.
 */
using UnityEngine;
using System;

public class ChatNetMgr : MonoBehaviour
{
    public string sIP = "127.0.0.1";
    public int iPort = 11010;
    private XTcpClient m_Client;
    private System.Action m_ConnectSuccessCallBack;

    private bool m_bWarnLostConnect = false;

    void Awake()
    {
        _init();
    }

    void _init()
    {
        m_Client = new XTcpClient();
        m_Client.OnConnected += HandleM_ClientOnConnected;
        m_Client.OnDisconnected += HandleM_ClientOnDisconnected;
        m_Client.OnError += HandleM_ClientOnError;
    }

    void HandleM_ClientOnError(object sender, DSCClientErrorEventArgs e)
    {
        Debug.LogWarning("::OnError");
        // This retries the same address, and any callback stored by Connect(callback) stays
        // pending for the retry.
        Connect();
    }

    void HandleM_ClientOnDisconnected(object sender, DSCClientConnectedEventArgs e)
    {
        Debug.LogWarning("::OnDisconnected");
    }

    void HandleM_ClientOnConnected(object sender, DSCClientConnectedEventArgs e)
    {
        Debug.LogWarning("::OnConnected");
        if (Connected)
        {
            if (m_ConnectSuccessCallBack != null)
            {
                m_ConnectSuccessCallBack();
                // The callback is cleared after it is invoked, so later connects do not call it
                // again.
                m_ConnectSuccessCallBack = null;
            }
        }
        else
        {
            // The warning is only flagged here; FixedUpdate shows it and resets the flag.
            m_bWarnLostConnect = true;
        }
    }

    void _ShowLostConnect()
    {
        Globals.It.HideWaiting();
        Globals.It.ShowWarn(5, null);
    }

    void FixedUpdate()
    {
        if (m_Client != null && m_Client.Connected)
        {
            Globals.It.ProcessMsg(m_Client.Loop());
        }

        if (m_bWarnLostConnect)
        {
            m_bWarnLostConnect = false;
            _ShowLostConnect();
        }
    }

    void OnDestroy()
    {
        Close();
    }

    public void ReInit()
    {
        _init();
    }

    public void Connect()
    {
        m_Client.Connect(sIP, iPort);
    }

    public void Connect(System.Action callback)
    {
        // Replaces any callback still pending from an earlier call.
        m_ConnectSuccessCallBack = callback;
        m_Client.Connect(sIP, iPort);
    }

    public void Send(byte[] buffer)
    {
        // Null buffers, and sends made while disconnected, are dropped without notice.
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
