/*
 * Keeps one black full-screen image that fades to opaque before a scene change and back to clear
 * after the new scene loads, with a logo shown while loading. FadeAndLoad blocks overlapping
 * transitions with mIsFading, logs the scene to analytics and records the current scene in
 * GameShell. It then starts a coroutine that waits, fades in over about one second, shows the logo
 * and calls AutoLoader. After a load, OnLevelWasLoaded clears the flag and either hides the
 * overlay at once for "Loading" or fades it out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
	public AnalyticsManager mAnalytics;
	
	/// <summary>
	/// Set in Awake to the newest instance, and FadeAndLoad reads analytics through it.
	/// </summary>
	public static Fade instance;

	private bool mIsFading;

	public Image mFadeImage;
	public Image mLogoImage;
	
	// Use this for initialization
	void Awake ()
	{
		instance = this;

		// Storage location for this manager
		DontDestroyOnLoad(gameObject);

		if(mAnalytics)
		{
			mAnalytics.StartSession();
		}

		
		if(Application.isWebPlayer || Application.isMobilePlatform)
		{
			// Web and mobile builds get a fully transparent logo, so activating it later shows
			// nothing.
			mLogoImage.color = new Color(0,0,0,0);
		}
	}

	void OnLevelWasLoaded()
	{
		// Clears the guard so the next FadeAndLoad is accepted.
		mIsFading = false;

		if(Application.loadedLevelName == "Loading")
		{
			mFadeImage.color = new Color(0,0,0,0);
		}
		else
		{
			StartCoroutine(FadeFromBlackCo());
		}
	}
	

	public void FadeAndLoad(string _level, float delay = 0, bool shouldFade = true)
	{
		// If we're already fading, don't do it again.
		if(mIsFading)
		{
			return;
		}
		
		if(instance && instance.mAnalytics)
		{
			instance.mAnalytics.LogEvent("Scene", "Opened", _level, 1);
		}
		
		GameShell.instance.mLastLevel = Application.loadedLevelName;

		StartCoroutine(FadeAndLoadCo(_level, delay, shouldFade));
	}
	
	IEnumerator FadeAndLoadCo(string _level, float delay = 0, bool shouldFade = true)
	{
		mIsFading = true;
		
		float alpha = 0f;
		
		if(delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}

		if(shouldFade)
		{
			float t = 0f;
			// t grows by frame time, so the fade takes about one second.
			while(t < 1f)
			{
				Color newColor = new Color(0f, 0f, 0f, Mathf.Lerp(alpha, 1f, t));
				mFadeImage.color = newColor;
				
				
				yield return null;
				
				t += Time.deltaTime;
			}
		}
		
		mLogoImage.gameObject.SetActive(true);
		
		AutoLoader.LoadLevel(_level);
	}
	

	IEnumerator FadeFromBlackCo()
	{
		mLogoImage.gameObject.SetActive(false);
		
		float alpha = 1f;
		
		float t = 0f;
		while(t < 1f)
		{
			Color newColor = new Color(0f, 0f, 0f, Mathf.Lerp(alpha, 0f, t));
			if(mFadeImage)
				mFadeImage.color = newColor;
			
			yield return null;
			
			t += Time.deltaTime;
		}
		
		// The loop ends before t reaches 1, so the image is set to fully clear here.
		mFadeImage.color = new Color(0f, 0f, 0f, 0f);
	}


	public void FadeOut()
	{
		StartCoroutine(FadeOutCo());
	}
	
	IEnumerator FadeOutCo()
	{
		float alpha = 0f;
		
		float t = 0f;
		while(t < 1f)
		{
			Color newColor = new Color(0f, 0f, 0f, Mathf.Lerp(alpha, 1f, t));
			mFadeImage.color = newColor;
			
			yield return null;
			
			t += Time.deltaTime;
		}
	}

	public void FadeIn()
	{
		StartCoroutine(FadeInCo());
	}
	
	IEnumerator FadeInCo()
	{
		float alpha = 1f;
		
		float t = 0f;
		while(t < 1f)
		{
			Color newColor = new Color(0f, 0f, 0f, Mathf.Lerp(alpha, 0f, t));
			mFadeImage.color = newColor;
			
			yield return null;
			
			t += Time.deltaTime;
		}
	}
}
