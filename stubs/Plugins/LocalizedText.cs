// Replacement for the localization plugin's LocalizedText component: shows its key's string in the Text on its object; written from the game's calls, not the plugin's code.
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
	public string key;

	void Start() { SetText(); }

	public void SetText()
	{
		var text = GetComponent<Text>();
		if (text && !string.IsNullOrEmpty(key)) text.text = Language.Get(key);
	}
}
