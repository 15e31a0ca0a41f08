/*
 * Kinds of entity action: spawn, move, hits, heals, added effects.
 */
namespace Games.TR.Data
{
	public enum EntityActionType
	{
		Spawn,
		Move,
		Hit,
		SplashHit,
		HitSelf,
		HealAlly,
		HealSelf,
		AddEffect
	}
}
