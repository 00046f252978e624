/*
 * Keeps one persistent game-wide object that holds the platform flag, the chosen character and the
 * last level name. When the game starts in the initial loading scene, it fades into the title
 * scene.
 */
using UnityEngine;

public class GameShell : MonoBehaviour {
	
	public static GameShell instance;
	public bool mIsMobile = false;
	
	public Char mCurrentCharacter = Char.Shaggy;
	public string mLastLevel;
	
	public bool mClickedVideoButton = false;
	
	public enum Char {
		Shaggy,
		Velma,
		Fred,
		Daphne
	}
	
	void Awake () {
		// A later copy destroys itself, so the first instance survives scene loads.
		if (instance) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start () {
		if(Application.isMobilePlatform){
			mIsMobile = true;
		}else {
			mIsMobile = false;
		}
		
		if (Application.loadedLevelName == "InitialLoadingScene") {
			Fade.instance.FadeAndLoad ("TitleScene", 3f,false);
		}
	}
	void LoadScene (GameManager.Level _level) {
		Application.LoadLevel (_level.ToString ());
	}
}
