/// <summary>
/// Byte codes choosing how a matchmaking request picks a room.
/// </summary>
public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2,
}
