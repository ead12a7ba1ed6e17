/*
 * Moves socket callbacks onto the caller's thread. Each Connect replaces any earlier connection,
 * the connect callback starts a background reader, and every message received waits in a locked
 * queue until Loop is polled. m_Tcp marks the current connection: callbacks from an older socket
 * see that it has changed and close only their own socket. As a result, a connection that has been
 * replaced never raises OnConnected or OnDisconnected.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

public class DSCClientConnectedEventArgs : EventArgs
{
}

public class DSCClientErrorEventArgs : EventArgs
{
    public Exception Error;
}

/// <summary>
/// TCP client for MessageParse frames. Connect returns at once; the connect events are posted to the
/// caller's SynchronizationContext (the engine's main thread), so a handler that connects again does
/// not recurse. A reader thread queues whole messages, and Loop hands out one per call.
/// </summary>
public class XTcpClient
{
    public event EventHandler<DSCClientConnectedEventArgs> OnConnected;
    public event EventHandler<DSCClientConnectedEventArgs> OnDisconnected;
    public event EventHandler<DSCClientErrorEventArgs> OnError;

    private TcpClient m_Tcp;
    private NetworkStream m_Stream;
    private readonly Queue<MessageData> m_Received = new Queue<MessageData>();
    private SynchronizationContext m_Context;

    public bool Connected
    {
        get { return m_Stream != null && m_Tcp != null && m_Tcp.Connected; }
    }

    public void Connect(string ip, int port)
    {
        Close();
        // The context is captured on each Connect; on a thread that has none it is null, and the
        // events then run on the socket's own threads.
        m_Context = SynchronizationContext.Current;
        TcpClient tcp = new TcpClient();
        tcp.NoDelay = true;
        m_Tcp = tcp;
        tcp.BeginConnect(ip, port, (ar) =>
        {
            try
            {
                tcp.EndConnect(ar);
            }
            catch (Exception ex)
            {
                tcp.Close();
                _Raise(() => { if (OnError != null) OnError(this, new DSCClientErrorEventArgs { Error = ex }); });
                return;
            }
            // A later Connect or Close replaced m_Tcp while this connect was pending, so this
            // socket is dropped without raising any event.
            if (tcp != m_Tcp)
            {
                tcp.Close();
                return;
            }
            m_Stream = tcp.GetStream();
            // The reader is given its own tcp so that, when reading ends, it can check whether it
            // is still the current connection.
            new Thread(() => _Read(tcp, m_Stream)) { IsBackground = true }.Start();
            _Raise(() => { if (OnConnected != null) OnConnected(this, new DSCClientConnectedEventArgs()); });
        }, null);
    }

    public MessageData Loop()
    {
        lock (m_Received)
        {
            // Returns null when nothing is queued and at most one message per call.
            return m_Received.Count > 0 ? m_Received.Dequeue() : null;
        }
    }

    public void Send(byte[] buffer)
    {
        try
        {
            // Writes synchronously on the calling thread; when not connected, m_Stream is null and
            // the resulting exception goes to OnError.
            m_Stream.Write(buffer, 0, buffer.Length);
        }
        catch (Exception ex)
        {
            _Raise(() => { if (OnError != null) OnError(this, new DSCClientErrorEventArgs { Error = ex }); });
        }
    }

    public void Close()
    {
        // m_Tcp is cleared first so that pending callbacks of this socket see they are stale.
        TcpClient tcp = m_Tcp;
        m_Tcp = null;
        m_Stream = null;
        if (tcp != null)
            tcp.Close();
    }

    private void _Read(TcpClient tcp, NetworkStream stream)
    {
        try
        {
            MessageParse.ReadAll(stream, (msg) =>
            {
                lock (m_Received)
                    m_Received.Enqueue(msg);
            });
        }
        catch (Exception)
        {
        }
        // A read failure ends the loop just like a normal end of stream. Only a connection that is
        // still current closes itself and raises OnDisconnected, so calling Close directly raises
        // no event.
        if (tcp == m_Tcp)
        {
            Close();
            _Raise(() => { if (OnDisconnected != null) OnDisconnected(this, new DSCClientConnectedEventArgs()); });
        }
    }

    private void _Raise(Action action)
    {
        if (m_Context != null)
            m_Context.Post(_ => action(), null);
        else
            action();
    }
}
