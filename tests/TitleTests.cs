/*
 * Tests for the title, loading and intro-movie flow, run against a simulated engine. Each test
 * calls Open with platform flags and saved preferences, then loads a scene if one is given and
 * runs one frame. It then moves time forward with RunFrames, RunSeconds or Press, clicks buttons
 * by object name, and checks the loaded level, panel positions, clip names played, PlayerPrefs,
 * opened URLs and outside calls. Open has to come first, because Click, Title and Played only find
 * objects that exist in the currently loaded scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
	// Boots, then opens scene straight away (none: stays on the boot) and runs a frame.
	internal static void Open(string scene, bool mobile = false, bool web = false, bool editor = false, params string[] saved)
	{
		// The saved names go straight to Boot; tests pass names such as VideoWatched or Mute here.
		BootTests.Boot(mobile, web, editor, saved);
		if (scene != null)
			Engine.LoadScene(scene);
		Engine.RunFrames(1);
	}

	/// <summary>
	/// A name that Find cannot resolve throws before the assertion runs, so a missing button fails
	/// the test with an exception; HostClick returning false fails the assertion instead.
	/// </summary>
	internal static void Click(string button) => Assert.True(GameObject.Find(button).GetComponent<Button>().HostClick());

	/// <summary>
	/// The manager is looked up again on every access, so after a scene change this returns
	/// whichever manager is loaded then.
	/// </summary>
	static TitleSceneManager Title => Object.FindObjectOfType<TitleSceneManager>();

	/// <summary>
	/// This gives clip names in the order they were played on that component's AudioSource, so
	/// tests can compare exact sequences.
	/// </summary>
	static IEnumerable<string> Played(Component c) => c.GetComponent<AudioSource>().played.Select(clip => clip.name);

	[Fact]
	public void J2_OnTheWebTheLevelLoadsThroughTheLoadingSceneWithItsProgressBar()
	{
		// With no scene given, nothing is loaded explicitly and the boot's own route to the title
		// is what gets exercised.
		Open(null, web: true);
		Assert.Equal(0f, Fade.instance.mLogoImage.color.a);
		var fills = new List<float>();
		// The loop is capped at 150 frames and stops as soon as TitleScene is loaded; the bar's
		// fill is only sampled while the Loading level is active.
		for (int i = 0; i < 150 && Application.loadedLevelName != "TitleScene"; i++) {
			Engine.RunFrames(1);
			GameObject bar = GameObject.Find("ProgressBar");
			if (bar && Application.loadedLevelName == "Loading")
				fills.Add(bar.GetComponent<Image>().fillAmount);
		}
		Assert.Equal("TitleScene", Application.loadedLevelName);
		// This needs at least two samples, growth from the first sample to the last, and a final
		// fill above half.
		Assert.True(fills.Count > 1 && fills.Last() > fills.First() && fills.Last() > 0.5f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J3_TitleRainAndPlayGoToMapOnceTheIntroWasWatched()
	{
		Open("TitleScene", saved: "VideoWatched");
		Engine.RunSeconds(2);
		// The value is compared to two decimal places.
		Assert.Equal(1f, GameObject.Find("Rain").GetComponent<AudioSource>().volume, 2);
		Assert.True(Title.mBackground169.activeSelf && !Title.mBackground43.activeSelf);
		Click("PlayButton");
		Assert.Contains("click", Played(Title));
		Engine.RunSeconds(1.2f);
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void PlayBeforeTheIntroWasWatchedGoesToTheMovie()
	{
		Open("TitleScene");
		Click("PlayButton");
		Engine.RunSeconds(1.2f);
		Assert.Equal("MovieScene", Application.loadedLevelName);
	}

	[Fact]
	public void MutedTitleOnA4By3ScreenHasNoRainOrClicks()
	{
		Open("TitleScene", saved: "Mute");
		// The screen is resized to 1024×768, a 4:3 ratio, after the scene has loaded, and one more
		// frame runs so the background choice can react.
		Screen.width = 1024;
		Screen.height = 768;
		Engine.RunFrames(1);
		Assert.False(GameObject.Find("Rain").GetComponent<AudioSource>().enabled);
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Title.mBackground43.activeSelf && !Title.mBackground169.activeSelf);
		Click("PlayButton");
		Assert.Empty(Played(Title));
	}

	[Fact]
	public void J4_PopUpsSlideInOneAtATimeAndEscapeClosesThem()
	{
		Open("TitleScene");
		TitleSceneManager t = Title;
		// A panel counts as open at the origin and as closed at y = 2000.
		Vector3 shown = Vector3.zero, hidden = new Vector3(0, 2000, 0);
		Click("PoliciesButton");
		Engine.RunSeconds(1.1f);
		Assert.Equal(shown, t.policiesObject.transform.localPosition);
		Click("LanguagesButton");
		Engine.RunSeconds(1.1f);
		Assert.Equal(shown, t.languagesObject.transform.localPosition);
		Assert.Equal(hidden, t.policiesObject.transform.localPosition);
		Assert.Equal(new[] { "popup", "popup" }, Played(t));
		Engine.Press(KeyCode.Escape);
		Engine.RunSeconds(1.1f);
		Assert.Equal(hidden, t.languagesObject.transform.localPosition);
		// Terms is clicked at once, before Policies has slid in; afterwards only Terms is shown
		// and Policies stays hidden.
		Click("PoliciesButton");
		Click("TermsButton");
		Engine.RunSeconds(1.1f);
		Assert.Equal(shown, t.termsObject.transform.localPosition);
		Assert.Equal(hidden, t.policiesObject.transform.localPosition);
		Assert.Equal("Terms of use (EN)", t.termsText.text);
		// In a ScrollRect, a normalized y of 1 is the top, so the terms open scrolled to the
		// start.
		Assert.Equal(new Vector2(0, 1), t.termsScrollRect.normalizedPosition);
		Click("TermsBack");
		Engine.RunSeconds(1.1f);
		Assert.Equal(hidden, t.termsObject.transform.localPosition);
		Assert.Equal(shown, t.policiesObject.transform.localPosition);
		Click("PrivacyButton");
		Click("CookiesButton");
		// Both links open in click order without any wait.
		Assert.Equal(new[] { "http://publisher.example/go/7/privacy", "http://publisher.example/go/7/cookie" }, Application.openedURLs);
		Click("UnlockAllButton");
		Assert.Equal(1, PlayerPrefs.GetInt("Level5Unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("BeatBlackKnight"));
	}

	[Fact]
	public void J5_ChangingLanguageSavesItAndRelabelsTermsAndLinks()
	{
		Open("TitleScene");
		Text play = GameObject.Find("PlayButton/Label").GetComponent<Text>();
		Assert.Equal("Play", play.text);
		Click("DE");
		// Outside mobile, the chosen code is stored under CurrentCode.
		Assert.Equal("DE", PlayerPrefs.GetString("CurrentCode"));
		Assert.Equal(LanguageCode.DE, Language.CurrentLanguage());
		Assert.Equal("Spielen", play.text);
		Click("TermsButton");
		Assert.Equal("Terms of use (DE)", Title.termsText.text);
		Click("PrivacyButton");
		Assert.Equal("http://publisher.example/de-de/go/7/privacy", Application.openedURLs.Last());
		Transform panel = Title.languagesObject.transform;
		Click("LanguageToggle");
		Engine.RunSeconds(1.2f);
		Assert.Equal(Vector3.zero, panel.localPosition);
		Click("LanguageToggle");
		Engine.RunSeconds(1.2f);
		Assert.Equal(new Vector3(0, 2000, 0), panel.localPosition);
		// These clicks are read from the languages panel's own AudioSource, not the title
		// manager's.
		Assert.Equal(new[] { "click", "click" }, Played(panel));
	}

	[Fact]
	public void OnMobileTheLanguageSwitchesWithoutBeingSaved()
	{
		Open("TitleScene", mobile: true);
		Click("FR");
		Assert.Equal(LanguageCode.FR, Language.CurrentLanguage());
		Assert.Equal("Jouer", GameObject.Find("PlayButton/Label").GetComponent<Text>().text);
		Assert.Equal("Règles", Language.Get("policies"));
		Assert.Equal("", PlayerPrefs.GetString("CurrentCode"));
	}

	[Fact]
	public void J6_PlatformPartsHideThePCOrTheMobileChild()
	{
		Open("TitleScene");
		// Controls/PC or Controls/Mobile is missing from Find's results when that child is not
		// present on the platform.
		Assert.True(GameObject.Find("Controls/PC") && !GameObject.Find("Controls/Mobile"));
		Open("TitleScene", mobile: true);
		Assert.True(!GameObject.Find("Controls/PC") && GameObject.Find("Controls/Mobile"));
	}

	[Fact]
	public void J7_InTheEditorTheIntroPlaysOnTheQuadThenGoesToMap()
	{
		Open("MovieScene", editor: true);
		MovieSceneManager movie = Object.FindObjectOfType<MovieSceneManager>();
		// The quad is 10 units high and scaled to 1920/1080, so its width is about 17.78.
		Assert.Equal(10f * 1920 / 1080, movie.mVideoTextureCubeGO.transform.localScale.x, 2);
		Assert.Equal(1, PlayerPrefs.GetInt("VideoWatched"));
		Assert.Contains("Video/Watched/User watched the Video/1", Fade.instance.mAnalytics.events);
		// After 93 s the scene is still MovieScene, and 2.5 s later it is Map, so the switch
		// happens in that window.
		Engine.RunSeconds(93);
		Assert.Equal("MovieScene", Application.loadedLevelName);
		Engine.RunSeconds(2.5f);
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void OnMobileTheIntroPlaysFullScreenThenGoesToMap()
	{
		Open("MovieScene", mobile: true);
		Assert.Equal("LEGOINTRO.mp4", Handheld.moviesPlayed.Last());
		Assert.False(GameObject.Find("VideoQuad") || GameObject.Find("Canvas/SkipHint"));
		Engine.RunSeconds(2.5f);
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void OnWebGLTheIntroAsksThePageForItsAddressAndShowsIt()
	{
		Open("MovieScene");
		// With no platform flag set, the intro calls out to the page, and the page replies through
		// SendMessage with the address to play.
		Assert.Equal("ReturnVideoURL()", Application.externalCalls.Last());
		GameObject.Find("MovieSceneManager").SendMessage("PlayVideoWithURL", "http://host.example/intro.mp4");
		Assert.Equal("http://host.example/intro.mp4", GameObject.Find("VideoQuad").GetComponent<MeshRenderer>().material.mainTexture.name);
	}

	[Fact]
	public void TheVideoButtonPlaysTheIntroAndAnyKeyReturnsToTitle()
	{
		Open("TitleScene", saved: "VideoWatched");
		Click("VideoButton");
		Engine.RunSeconds(1.2f);
		Assert.Equal("MovieScene", Application.loadedLevelName);
		Engine.Press(KeyCode.Space);
		Engine.RunSeconds(1.2f);
		Assert.Equal("TitleScene", Application.loadedLevelName);
		// After returning to the title the video-button flag is cleared.
		Assert.False(GameShell.instance.mClickedVideoButton);
	}
}
