/// <summary>
/// Holds one board size setting: columns, rows, grid width, bun scale and bun type count.
/// </summary>
public struct GameSizeItem
{
	public int columns;
	public int rows;
	public float gridWidth;
	public float bunScale;
	public int bunTypeCount;

	public GameSizeItem(int c, int r, float g, float s, int t)
	{
		columns = c;
		rows = r;
		gridWidth = g;
		bunScale = s;
		bunTypeCount = t;
	}
}
