/// <summary>
/// Shows an informational alert through SmartAlert and keeps no handle to it.
/// </summary>
public static class Alert
{
	public static void ShowInfoAlert(string title, string message, string dismissButton)
	{
		SmartAlert.ShowAndForget(title, message, dismissButton);
	}
}
