/*
 * Drives the preload and title scenes through Play by advancing frames and pressing keys. It then
 * checks the printed scene loads, the drawn textures, labels and GUI texts, and which named
 * objects survive the move to the title.
 */
using UnityEngine;
using Xunit;

// The preload and the title (scenes 0 and 1).
public class FrameTests
{
	[Fact]
	public void PreloadPlaysMusicShowsTheSplashAndLoadsTheTitleAfterASecond()
	{
		Play.Start(0);
		string shown = Play.Run("frames 1", "show");
		Assert.Contains("texture white at (0, 0, 1024, 768)", shown);
		Assert.Contains("texture logo at (312, 284, 400, 200)", shown);
		// Start runs no frames of its own and the first Run ran one, so scene 1 has not loaded
		// after 49 frames; it must load within the next three.
		Assert.DoesNotContain("scene 1", Play.Run("frames 48"));
		Assert.Contains("scene 1 title", Play.Run("frames 3"));
		foreach (string kept in new[] { "NextPuzzle", "NextLevelSelection", "Musica" }) Assert.NotNull(GameObject.Find(kept));
		Assert.Null(GameObject.Find("Splash"));
		Assert.DoesNotContain("texture logo", Play.Run("frames 1", "show"));
	}

	[Fact]
	public void ReturnInThePreloadGoesToTheHub()
	{
		Play.Start(0);
		Assert.Contains("scene 2 hub", Play.Run("press return"));
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void TitleSlidesInShowsABlinkingStartAndReturnLoadsTheHub()
	{
		Play.Start(1);
		Assert.Contains("label title at (242, -6", Play.Run("frames 1", "show"));
		string settled = Play.Run("frames 60", "show");
		Assert.Contains("label title at (242, -30, 540, 135)", settled);
		Assert.Contains("guitext Start \"Start\"", settled);
		// The Start text blinks. Counting from the scene's first frame, it is shown at frame 61,
		// hidden at frame 161 and shown again at frame 236.
		Assert.DoesNotContain("guitext Start", Play.Run("frames 100", "show"));
		Assert.Contains("guitext Start", Play.Run("frames 75", "show"));
		Assert.Contains("scene 2 hub", Play.Run("press return"));
	}
}
