// Host side: plays the part of Unity's scene file for TitleScene and MovieScene.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Each code serves twice: it names a terms field on TitleSceneManager ("EN" gives termsEN) and
	/// a button in the languages modal.
	/// </summary>
	static readonly string[] LanguageCodes = { "EN", "DE", "ES", "FR", "HU", "KO", "PL" };

	/// <summary>
	/// Every action becomes a listener in the given order, so one click runs them in that order;
	/// with no actions, the button does nothing.
	/// </summary>
	static Button MakeButton(string name, Transform parent, params UnityEngine.Events.UnityAction[] onClick)
	{
		Button button = Make(name, parent).AddComponent<Button>();
		foreach (var action in onClick)
			button.onClick.AddListener(action);
		return button;
	}

	/// <summary>
	/// The label is built inactive and switched on only after its Text and key are in place, so its
	/// components wake with the key already set.
	/// </summary>
	static LocalizedText MakeLabel(string name, Transform parent, string key)
	{
		GameObject go = Make(name, parent, false);
		go.AddComponent<Text>();
		LocalizedText label = go.AddComponent<LocalizedText>();
		label.key = key;
		go.SetActive(true);
		return label;
	}

	/// <summary>
	/// Sets the modal's local y to 2000, away from its parent's origin.
	/// </summary>
	static GameObject MakeModal(string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		go.transform.localPosition = new Vector3(0, 2000, 0);
		return go;
	}

	static void RegisterTitle()
	{
		Engine.RegisterScene("TitleScene", () => {
			AudioSource rain = Make<AudioSource>("Rain");
			rain.clip = new AudioClip("rain");
			rain.loop = true;
			// The rain loops from the start but at volume 0, so it plays silently until something
			// raises the volume.
			rain.volume = 0;
			rain.Play();
			GameObject tsmGO = Make("TitleSceneManager");
			tsmGO.AddComponent<AudioSource>();
			TitleSceneManager tsm = tsmGO.AddComponent<TitleSceneManager>();
			tsm.mRain = rain.gameObject;
			tsm.mClickSound = new AudioClip("click");
			tsm.mUIPopUpSound = new AudioClip("popup");
			tsm.mUIPopDownSound = new AudioClip("popdown");
			Transform canvas = Make("Canvas").transform;
			tsm.mBackground43 = Make<Image>("Background43", canvas).gameObject;
			tsm.mBackground169 = Make<Image>("Background169", canvas).gameObject;
			MakeLabel("Label", MakeButton("PlayButton", canvas, tsm.LoadLevelSelect).transform, "play");
			MakeButton("VideoButton", canvas, tsm.ClickedVideoButton);
			// Two listeners: the modal opens, then the UI sound plays with true; the close buttons
			// below pass false instead.
			MakeButton("LanguagesButton", canvas, tsm.ShowLanguagesModal, () => tsm.PlayUISound(true));
			MakeButton("PoliciesButton", canvas, tsm.ShowPoliciesModal, () => tsm.PlayUISound(true));
			MakeButton("UnlockAllButton", canvas, tsm.UnlockAllLevels);
			Transform controls = Make<HideChildBasedOnPlatform>("Controls", canvas).transform;
			Make("PC", controls);
			Make("Mobile", controls);

			tsm.modalMenuObject = Make("ModalMenu", canvas);
			Transform modal = tsm.modalMenuObject.transform;
			tsm.policiesObject = MakeModal("PoliciesModal", modal);
			Transform policies = tsm.policiesObject.transform;
			MakeLabel("Title", policies, "policies");
			MakeButton("PrivacyButton", policies, tsm.ShowPrivacyPolicy);
			MakeButton("CookiesButton", policies, tsm.ShowCookiesPolicy);
			MakeButton("TermsButton", policies, tsm.ShowTermsModal);
			MakeButton("PoliciesClose", policies, tsm.HidePoliciesModal, () => tsm.PlayUISound(false));
			tsm.termsObject = MakeModal("TermsModal", modal);
			tsm.termsScrollRect = Make<ScrollRect>("ScrollView", tsm.termsObject.transform);
			tsm.termsText = Make<Text>("Text", tsm.termsScrollRect.transform);
			MakeButton("TermsBack", tsm.termsObject.transform, () => tsm.HideTermsModal(true));
			// Fills one public TextAsset field per code by reflection ("KO" sets termsKO to "Terms
			// of use (KO)"). GetField gives null when no field has that name, and SetValue then
			// throws.
			foreach (string code in LanguageCodes)
				typeof(TitleSceneManager).GetField("terms" + code).SetValue(tsm, new TextAsset("Terms of use (" + code + ")"));

			tsm.languagesObject = MakeModal("LanguagesModal", modal);
			GameObject languages = tsm.languagesObject;
			// The modal stays inactive while its sound, panel and buttons are added, and is
			// switched on at the end, so the panel wakes with all of them present.
			languages.SetActive(false);
			languages.AddComponent<AudioSource>();
			LanguagesPanel panel = languages.AddComponent<LanguagesPanel>();
			panel.mClickSound = new AudioClip("click");
			foreach (string code in LanguageCodes)
				MakeButton(code, languages.transform, () => panel.ChangeLanguage(code));
			MakeButton("LanguagesClose", languages.transform, tsm.HideLanguagesModal, () => tsm.PlayUISound(false));
			// This toggle sits on the main canvas, outside the modal, but acts on the panel.
			MakeButton("LanguageToggle", canvas, panel.Toggle);
			languages.SetActive(true);
		});
		Engine.RegisterScene("MovieScene", () => {
			MainCamera();
			GameObject quad = Make("VideoQuad");
			quad.AddComponent<MeshRenderer>();
			GameObject msmGO = Make("MovieSceneManager");
			msmGO.AddComponent<AudioSource>();
			MovieSceneManager msm = msmGO.AddComponent<MovieSceneManager>();
			msm.mVideoTextureCubeGO = quad;
			msm.mMovieMaterialWebPlayer = new Material(Shader.Find("Unlit/Texture"));
			// The skip hint sits under a canvas of its own, made just for it.
			msm.uiObject = Make("SkipHint", Make("Canvas").transform);
		});
	}
}
