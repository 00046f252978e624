// Replacement for the WebGLMovieTexture plugin: a plain stand-in for a video texture, written from the game's calls; not the plugin's code.
using UnityEngine;

public class WebGLMovieTexture
{
	public readonly string url;
	readonly Texture2D texture;

	public WebGLMovieTexture(string url)
	{
		this.url = url;
		texture = new Texture2D(16, 16);
		texture.name = url;
	}

	public static implicit operator Texture2D(WebGLMovieTexture movie) { return movie == null ? null : movie.texture; }
}
