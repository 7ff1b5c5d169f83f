/// <summary>
/// Integer codes telling whether to create, join, or randomly join a game.
/// </summary>
internal enum JoinType : int
{
	CreateGame = 0,
	JoinGame = 1,
	JoinRandomGame = 2,
}
