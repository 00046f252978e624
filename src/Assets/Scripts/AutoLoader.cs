/*
 * Loads a level by name: on web or mobile players, LoadLevel first opens the "Loading" scene,
 * whose AutoLoader then loads the stored level asynchronously and shows its progress on a fill
 * bar.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AutoLoader : MonoBehaviour
{
	private int loader;
	private AsyncOperation loadOp;
	public Image progressBar;
	public static string LevelToLoad;
	public static AutoLoader instance;

	private IEnumerator Start()
	{
        loadOp = Application.LoadLevelAsync(LevelToLoad);        

        yield return this.loadOp;       
	}

    void Awake() {
        instance = this;
    }

    void Update() {
        // Start runs before the first Update, so loadOp is already set here.
        progressBar.fillAmount = loadOp.progress;
    }

	public static void LoadLevel(string level) {
        LevelToLoad = level;
        if (Application.isWebPlayer || Application.isMobilePlatform) {
            Application.LoadLevelAsync("Loading");
        }else {
    		Application.LoadLevel(level);
        }
	}
}
