/*
 * Names seven connection states, among them reconnecting, swapping and unsupported.
 */
namespace Loom.Companion.Core.Connection
{
    public enum ConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        Reconnecting,
        Swapping,
        WaitingForBlender,
        Unsupported
    }
}
