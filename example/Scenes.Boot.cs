// Host side: plays the part of Unity's scene file for InitialLoadingScene and Loading.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Each registered lambda builds its scene when that scene is loaded by name.
	/// </summary>
	static void RegisterBoot()
	{
		Engine.RegisterScene("InitialLoadingScene", () => {
			Make<GameShell>("GameShell");
			// Fade is built inactive so that its components and image fields are all set before
			// the SetActive call below.
			GameObject fadeGO = Make("Fade", null, false);
			Transform canvas = Make("Canvas", fadeGO.transform).transform;
			Fade fade = fadeGO.AddComponent<Fade>();
			fade.mAnalytics = fadeGO.AddComponent<AnalyticsManager>();
			fadeGO.AddComponent<LanguageDictionary>();
			fade.mFadeImage = Make<Image>("FadeImage", canvas);
			fade.mFadeImage.color = Color.black;
			fade.mLogoImage = Make<Image>("Logo", canvas);
			fade.mLogoImage.sprite = new Sprite("logo");
			fadeGO.SetActive(true);
		});
		Engine.RegisterScene("Loading", () => {
			Transform canvas = Make("Canvas").transform;
			Image bar = Make<Image>("ProgressBar", canvas);
			bar.fillAmount = 0f;
			// The loading scene's AutoLoader gets a progress bar that starts empty.
			Make<AutoLoader>("AutoLoader").progressBar = bar;
		});
	}
}
