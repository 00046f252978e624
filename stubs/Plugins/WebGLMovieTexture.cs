// Replacement for the WebGLMovieTexture plugin: a plain stand-in for a video texture, written from the game's calls; not the plugin's code.
using UnityEngine;

public class WebGLMovieTexture : Texture2D
{
	public WebGLMovieTexture(string url) : base(16, 16) { name = url; }
}
