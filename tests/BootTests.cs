/*
 * Boots the game from its first scene and checks how it starts: a logo behind a fully opaque fade,
 * the move to the title scene that keeps the shell and fade objects, a second shell removing
 * itself, and a fade request made while another fade runs being dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BootTests
{
	// Boots the game's first scene (GameShell, Fade) on the given platform, with the saved keys set to 1; returns the scenes loaded from then on.
	internal static List<string> Boot(bool mobile = false, bool web = false, bool editor = false, params string[] saved)
	{
		Engine.Reset();
		Language.Reset();
		Application.isMobilePlatform = mobile;
		Application.isWebPlayer = web;
		Application.isEditor = editor;
		Scenes.RegisterAll();
		var loads = new List<string>();
		// Subscribed before the first load, so the list begins with InitialLoadingScene itself.
		Engine.SceneLoaded += loads.Add;
		Engine.LoadScene("InitialLoadingScene");
		foreach (string key in saved)
			PlayerPrefs.SetInt(key, 1);
		return loads;
	}

	[Fact]
	public void J1_BootFadesIntoTitleKeepingShellAndFade()
	{
		List<string> loads = Boot();
		GameShell shell = GameShell.instance;
		Fade fade = Fade.instance;
		Engine.RunSeconds(2);
		Assert.True(fade.mLogoImage.gameObject.activeSelf);
		Assert.Equal(1f, fade.mFadeImage.color.a);
		Engine.RunSeconds(0.9f);
		Assert.Equal("InitialLoadingScene", Application.loadedLevelName);
		// Polls one frame at a time for at most 10 frames, a third of a second at 30 frames a
		// second, so the exact frame of the switch does not matter.
		for (int i = 0; i < 10 && Application.loadedLevelName != "TitleScene"; i++)
			Engine.RunFrames(1);
		Assert.Equal(new[] { "InitialLoadingScene", "TitleScene" }, loads);
		Assert.True(shell && fade && GameShell.instance == shell && Fade.instance == fade);
		Assert.Equal("InitialLoadingScene", shell.mLastLevel);
		Assert.Equal(1f, fade.mFadeImage.color.a);
		Engine.RunSeconds(1.1f);
		Assert.Equal(0f, fade.mFadeImage.color.a);
		Assert.False(fade.mLogoImage.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASecondGameShellDestroysItself()
	{
		Boot();
		GameShell shell = GameShell.instance;
		GameObject second = new GameObject("GameShell");
		second.AddComponent<GameShell>();
		Engine.RunFrames(1);
		// The implicit bool test is false once the object is destroyed, as with Unity objects.
		Assert.False(second);
		Assert.Same(shell, GameShell.instance);
	}

	[Fact]
	public void FadeAndLoadIsIgnoredWhileAFadeRuns()
	{
		List<string> loads = Boot();
		Engine.RunSeconds(1);
		Fade.instance.FadeAndLoad("Credits");
		Engine.RunSeconds(3);
		Assert.Equal(new[] { "InitialLoadingScene", "TitleScene" }, loads);
		Assert.Equal(new[] { "Scene/Opened/TitleScene/1" }, Fade.instance.mAnalytics.events);
	}
}
