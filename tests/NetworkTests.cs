/*
 * Exercises XTcpClient against a plain TcpListener on a loopback port, with no game or server
 * involved. Frames built by MessageParse.Parse are sent raw and must come back from Loop as whole
 * messages. A connect to a closed port must report its failure through OnError instead of
 * blocking.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// Polls Loop every 10 ms for up to 500 tries, about five seconds, and returns null if nothing
    /// arrives. Each call returns one message, so two frames need two calls.
    /// </summary>
    static MessageData WaitMessage(XTcpClient client)
    {
        for (int i = 0; i < 500; i++)
        {
            MessageData msg = client.Loop();
            if (msg != null)
                return msg;
            Thread.Sleep(10);
        }
        return null;
    }

    [Fact]
    public void FramesComeBackWholeWhenJoinedOrSplit()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        XTcpClient client = new XTcpClient();
        bool connected = false;
        client.OnConnected += (s, e) => connected = true;
        client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        using (Socket peer = listener.AcceptSocket())
        {
            // Connect returns before the link exists, so the test waits up to five seconds for
            // OnConnected.
            SpinWait.SpinUntil(() => connected, 5000);
            Assert.True(client.Connected);

            byte[] first = MessageParse.Parse(0, 1001, "{\"uname\":\"甲\"}");
            byte[] second = MessageParse.Parse(0, 4001, "{}");
            byte[] both = new byte[first.Length + second.Length];
            first.CopyTo(both, 0);
            second.CopyTo(both, first.Length);
            // Both frames go out in one send, and the client must split them at the boundary.
            peer.Send(both);
            MessageData a = WaitMessage(client), b = WaitMessage(client);
            Assert.Equal(1001, a.body.iCommand);
            Assert.Equal("{\"uname\":\"甲\"}", Encoding.UTF8.GetString(a.body.body));
            Assert.Equal(4001, b.body.iCommand);

            byte[] third = MessageParse.Parse(0, 5001, "{\"maillist\":[]}");
            // The first six bytes alone must not yield a message. Once the rest arrives, the frame
            // is delivered intact.
            peer.Send(third, 0, 6, SocketFlags.None);
            Thread.Sleep(50);
            Assert.Null(client.Loop());
            peer.Send(third, 6, third.Length - 6, SocketFlags.None);
            MessageData c = WaitMessage(client);
            Assert.Equal(5001, c.body.iCommand);
            Assert.Equal("{\"maillist\":[]}", Encoding.UTF8.GetString(c.body.body));
        }
        client.Close();
        listener.Stop();
    }

    [Fact]
    public void FailedConnectRaisesErrorWithoutBlocking()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // Takes a free port and then stops the listener, so nothing answers on that port.
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        XTcpClient client = new XTcpClient();
        int errors = 0;
        client.OnError += (s, e) => Interlocked.Increment(ref errors);
        client.Connect("127.0.0.1", port);
        // Connect must return while the failure is reported later. Interlocked keeps the count
        // exact if the handler runs on another thread.
        Assert.True(SpinWait.SpinUntil(() => errors == 1, 5000));
        Assert.False(client.Connected);
    }
}
