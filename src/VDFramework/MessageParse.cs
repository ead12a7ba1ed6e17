using System;
using System.IO;
using System.Text;

/// <summary>
/// The frame on both sockets: a 4-byte big-endian length of the rest, then the 4-byte version, the
/// 4-byte command and the UTF-8 JSON body.
/// </summary>
public static class MessageParse
{
    public const int HeadLength = 12;

    public static byte[] Parse(int iVersion, int iCommand, string strJson)
    {
        byte[] json = Encoding.UTF8.GetBytes(strJson ?? "");
        byte[] buffer = new byte[HeadLength + json.Length];
        _WriteInt(buffer, 0, 8 + json.Length);
        _WriteInt(buffer, 4, iVersion);
        _WriteInt(buffer, 8, iCommand);
        Buffer.BlockCopy(json, 0, buffer, HeadLength, json.Length);
        return buffer;
    }

    /// <summary>
    /// Reads one whole frame from buffer[offset..offset+count). Returns null, with used = 0, while
    /// the frame is not complete yet.
    /// </summary>
    public static MessageData Unpack(byte[] buffer, int offset, int count, out int used)
    {
        used = 0;
        if (count < 4)
            return null;
        int length = _ReadInt(buffer, offset);
        if (length < 8)
            throw new FormatException("bad frame length " + length);
        if (count < 4 + length)
            return null;
        Message_Body body = new Message_Body();
        body.iVersion = _ReadInt(buffer, offset + 4);
        body.iCommand = _ReadInt(buffer, offset + 8);
        body.body = new byte[length - 8];
        Buffer.BlockCopy(buffer, offset + HeadLength, body.body, 0, body.body.Length);
        used = 4 + length;
        return new MessageData { body = body };
    }

    /// <summary>
    /// Reads frames from stream until it ends, handing each whole message to onMessage; a read error
    /// throws.
    /// </summary>
    public static void ReadAll(Stream stream, Action<MessageData> onMessage)
    {
        byte[] pending = new byte[64 * 1024];
        int count = 0;
        while (true)
        {
            if (count == pending.Length)
                Array.Resize(ref pending, pending.Length * 2);
            int n = stream.Read(pending, count, pending.Length - count);
            if (n <= 0)
                return;
            count += n;
            int offset = 0, used;
            MessageData msg;
            while ((msg = Unpack(pending, offset, count - offset, out used)) != null)
            {
                offset += used;
                onMessage(msg);
            }
            Buffer.BlockCopy(pending, offset, pending, 0, count - offset);
            count -= offset;
        }
    }

    static void _WriteInt(byte[] buffer, int offset, int value)
    {
        buffer[offset] = (byte)(value >> 24);
        buffer[offset + 1] = (byte)(value >> 16);
        buffer[offset + 2] = (byte)(value >> 8);
        buffer[offset + 3] = (byte)value;
    }

    static int _ReadInt(byte[] buffer, int offset)
    {
        return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
    }
}
