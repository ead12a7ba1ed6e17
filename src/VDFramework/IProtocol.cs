/*
 * Declares a command-numbered handler that processes a message body.
 */
global using VDFramework;

namespace VDFramework
{
    public interface IProtocol
    {
        int iCommand { get; }

        void Process(Message_Body info);
    }
}
