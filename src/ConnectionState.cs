/// <summary>
/// Integer codes for each stage a client connection passes through.
/// </summary>
public enum ConnectionState : int
{
    Disconnected = 0,
    Connecting = 1,
    Connected = 2,
    Disconnecting = 3,
    InitializingApplication = 4,
}
