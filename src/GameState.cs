namespace com.sylelix.arrows.state
{
	/// <summary>
	/// The namespace of the game's state, imported by some screens; what it held now stands in the global namespace.
	/// </summary>
	internal static class GameState
	{
	}
}
