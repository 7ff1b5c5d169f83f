/// <summary>
/// Integer codes for why a connection failed or ended. Each obsolete name shares its value with its
/// replacement: 1040 for client timeout and 1041 for server timeout. Either name therefore yields
/// the same code.
/// </summary>
public enum DisconnectCause : int
{
    ExceptionOnConnect = 1023,
    SecurityExceptionOnConnect = 1022,
    [System.Obsolete("Replaced by clearer: DisconnectByClientTimeout")] TimeoutDisconnect = 1040,
    DisconnectByClientTimeout = 1040,
    InternalReceiveException = 1039,
    [System.Obsolete("Replaced by clearer: DisconnectByServerTimeout")] DisconnectByServer = 1041,
    DisconnectByServerTimeout = 1041,
    DisconnectByServerLogic = 1043,
    DisconnectByServerUserLimit = 1042,
    Exception = 1026,
    InvalidRegion = 32756,
    MaxCcuReached = 32757,
}
