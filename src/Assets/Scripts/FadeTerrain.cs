/*
 * Fades this material's alpha from 1 to 0 over one second, after disabling its collider and
 * playing a sound.
 */
using UnityEngine;

public class FadeTerrain : MonoBehaviour {
	

	public MeshRenderer mMr;
	Color color;

	void Start () {
		color = mMr.material.color;
	}


	public void FadeTerrainAlpha () {
		GetComponent<BoxCollider2D>().enabled = false;
		SoundManager.instance.PlayClip(SoundManager.instance.m_SecretFound);
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1f, "easetype", iTween.EaseType.easeOutQuad, "onupdatetarget", gameObject, "onupdate", "fadeAlpha"));
	}

	/// <summary>
	/// Called by name from iTween.
	/// </summary>
	void fadeAlpha (float _alpha) {
		color.a = _alpha;
		mMr.material.color = color;
	}
}
