/// <summary>Up is towards row 0, the top of the board.</summary>
public enum CellDirection
{
	Up,
	Down,
	Left,
	Right
}
