// Replacement for the localization plugin's LanguageDictionary component: applies the language code saved under "CurrentCode"; written from the game's calls, not the plugin's code.
using UnityEngine;

public class LanguageDictionary : MonoBehaviour
{
	void Awake() { PopulateTranslations(); }

	public void PopulateTranslations()
	{
		string code = PlayerPrefs.GetString("CurrentCode");
		Language.SwitchLanguage(string.IsNullOrEmpty(code) ? Language.DefaultLanguage.ToString() : code);
	}
}
