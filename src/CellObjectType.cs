/// <summary>
/// The kinds of object a cell can hold; they key Cell's objects and ObjectCache's Take and Return.
/// </summary>
public enum CellObjectType
{
	EmptyCell,
	DirectionalBlock,
	FireWallDispenser,
	LeapDispenser,
	TractorWallDispenser,
	SoilDispensed,
	LeapDispensed,
}
