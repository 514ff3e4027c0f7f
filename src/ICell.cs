/// <summary>
/// A board position as swipes and their feedback see it.
/// </summary>
public interface ICell
{
	bool Useable { get; }
	int AvailableDepth { get; }
	object GetCellObjectOfType(CellObjectType type);
}
