/*
 * The kinds of battle entity; a player's castle has type Player.
 */
namespace Games.TR.Data
{
	public enum EntityType
	{
		Player,
		Unit,
		Wall,
		Area
	}
}
