using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartUpOpensTheTitleScreen()
	{
		Session game = Play.Start();
		Assert.Equal(MenuManager.Screens.TitleScreen, MenuManager.CurrentScreen);
		Assert.Contains("Letter: S", game.Show());
		Assert.Empty(Host.exceptions);
	}
}
