/*
 * Plays the intro movie, then loads the next scene. The web player and the editor show a movie
 * material on a quad sized to the screen and load after 94 seconds. Other desktop builds call the
 * page's ReturnVideoURL function, and PlayVideoWithURL builds a texture from a URL. Mobile plays
 * the movie full screen and loads one second later. On desktop any key or mouse click skips ahead,
 * and every run records VideoWatched.
 */
using UnityEngine;

public class MovieSceneManager : MonoBehaviour {
    public GameObject mVideoTextureCubeGO;
    public Material mMovieMaterialWebPlayer;
    public WebGLMovieTexture mWebGLTexture;
    public GameObject uiObject;
	private AudioSource mSource;

    private bool mPlaying = false;

    void Awake()
    {
        mSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        if (!Application.isMobilePlatform)
        {
            if (Application.isWebPlayer || Application.isEditor)
            {
                mVideoTextureCubeGO.GetComponent<MeshRenderer>().material = mMovieMaterialWebPlayer;
                // Width fills the camera view: orthographic size 5 at 1920x1080 gives 10 * 1.778 ≈
                // 17.78, and the height is that divided by 1.781, about 9.98.
                mVideoTextureCubeGO.transform.localScale = new Vector3(Camera.main.orthographicSize * 2 * Screen.width / Screen.height,
                                          Camera.main.orthographicSize * 2 * Screen.width / Screen.height / 1.781f, 1);

                Invoke("LoadMap", 94);
            }
            else
            {
                Application.ExternalCall("ReturnVideoURL");
            }
        }
        else
        {
            if (Application.isMobilePlatform)
            {
                // Unity suspends while a full-screen movie plays, so the one-second LoadMap timer
                // effectively runs after it.
                Handheld.PlayFullScreenMovie("LEGOINTRO.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
                if(uiObject.activeSelf)
                    uiObject.SetActive(false);
                mVideoTextureCubeGO.gameObject.SetActive(false);

                Invoke("LoadMap", 1);
            }
        }

        // The flag is set when playback starts, whether or not the movie is watched to the end.
        PlayerPrefs.SetInt("VideoWatched", 1);

        if (Fade.instance)
            if (Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Video", "Watched", "User watched the Video", 1);

    }

    void PlayVideoWithURL(string url)
    {
        mWebGLTexture = new WebGLMovieTexture(url);

        Debug.Log("Video to be played: " + url);

        // Each call creates a fresh Unlit/Texture material to show the movie texture.
        mVideoTextureCubeGO.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Texture"));
        mVideoTextureCubeGO.GetComponent<MeshRenderer>().material.mainTexture = mWebGLTexture;
    }

    void LoadMap()
    {
        // The Map scene loads by default. If the video button opened this scene, the flag is
        // cleared and the title scene loads instead.
        if (!GameShell.instance.mClickedVideoButton)
            Fade.instance.FadeAndLoad("Map", 0f, true);
        else
        {
            GameShell.instance.mClickedVideoButton = false;
            Fade.instance.FadeAndLoad("TitleScene", 0f, true);
        }
    }

    void Update()
    {
        if (!Application.isMobilePlatform)
        {
            if (Input.anyKeyDown || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                LoadMap();
        }
    }
}
