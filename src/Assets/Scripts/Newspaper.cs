/*
 * Shows a pop-up article when a key is found. PopulateArticle freezes game time, fills in the
 * picture and text, and spins and grows the panel into view. Close spins it and shrinks it back,
 * and its tween completion calls Deactivate, which restores time and hides the object. Every tween
 * sets ignoretimescale, so the animations still play while timeScale is 0.
 */
using UnityEngine.UI;
using UnityEngine;

public class Newspaper : MonoBehaviour
{

	public Text headline;
	public Text article;
	public Image image;
	public Sprite[] keySprites;
	public bool open;

	public void PopulateArticle(int level)
	{
		gameObject.SetActive(true);
		open = true;
		Time.timeScale = 0;
		// level indexes keySprites directly, so it must be a valid index into that array.
		image.sprite = keySprites [level];
		image.SetNativeSize ();

		if (Application.loadedLevelName != "Level5") {
			headline.text = Language.Get ("keyFound1");
			article.text = Language.Get ("keyFound2");
		} else {
			// In "Level5" the level-select button is hidden and different texts are used.
			transform.FindChild("ButtonLevelSelect").gameObject.SetActive (false);
			headline.text = Language.Get ("blackKnightUnlocked");
			article.text = Language.Get ("blackKnightKey");
		}

		transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);

		iTween.ScaleTo (gameObject, iTween.Hash (
													 "scale", new Vector3 (1, 1, 1),
													 "time", 1f,
													 "ignoretimescale", true,
													 "easetype", iTween.EaseType.linear));
		iTween.RotateBy (gameObject, iTween.Hash (
													"amount", new Vector3 (0, 0, 720),
													"time", 1f,
													"ignoretimescale", true,
													"easetype", iTween.EaseType.linear));


	}

	public void Close()
	{
		open = false;
		iTween.RotateBy (gameObject, iTween.Hash (
													"amount", new Vector3 (0, 0, 720),
													"time", 0.5f,
													"ignoretimescale", true,
													"easetype", iTween.EaseType.linear));
		iTween.ScaleTo (gameObject, iTween.Hash (
													"scale", new Vector3 (0.1f, 0.1f, 0.1f),
													"time", 0.5f,
													"oncompletetarget", gameObject,
													"oncomplete", "Deactivate",
													"ignoretimescale", true,
													"easetype", iTween.EaseType.linear));
	}

	public void GoToLevelSelect()
	{
		open = false;
		GameManager.instance.mLevelSelect ();
	}


	public void Deactivate()
	{
		// Undoes the pause set in PopulateArticle; it runs only when Close's shrink tween
		// completes.
		Time.timeScale = 1;
		gameObject.SetActive (false);
	}

}
