namespace Games.TR.Data
{
	/// <summary>
	/// Only Ground can be walked on; None means there is no cell.
	/// </summary>
	public enum CellType
	{
		None,
		Ground,
		Height,
		WalkArea,
		Portal
	}
}
