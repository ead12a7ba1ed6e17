/// <summary>
/// One decoded frame: the protocol version, the command number and the UTF-8 JSON body.
/// </summary>
public class Message_Body
{
    public int iVersion;
    public int iCommand;
    public byte[] body;
}

/// <summary>
/// What XTcpClient.Loop hands to Globals.ProcessMsg: one whole message received.
/// </summary>
public class MessageData
{
    public Message_Body body;
}
