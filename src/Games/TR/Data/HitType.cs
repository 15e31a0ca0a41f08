/*
 * How a hit lands: Single, Meelee, Range or Splash.
 */
namespace Games.TR.Data
{
	public enum HitType
	{
		Single,
		Meelee,
		Range,
		Splash
	}
}
