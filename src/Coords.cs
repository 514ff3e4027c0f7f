/// <summary>A board cell: x its column, y its row.</summary>
public struct Coords
{
	public int x;
	public int y;

	public Coords(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
