// Replacement for the iTween plugin, written from the game's calls; not the plugin's code.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInQuint, easeOutQuint, easeOutCirc, easeOutExpo, easeInBack, easeOutBack, easeInOutBack, easeOutBounce, easeOutElastic, easeInOutElastic }
	/// <summary>
	/// The plugin also has a loop type that restarts from the beginning; this stub offers only none
	/// and pingPong.
	/// </summary>
	public enum LoopType { none, pingPong }

	public string type;
	public float duration = 1, delay;
	public EaseType easeType = EaseType.easeOutExpo;
	public LoopType loopType = LoopType.none;
	public bool isLocal, ignoreTimeScale, isRunning, isPaused, isStopped;

	Hashtable args;
	float elapsed, runTime;
	bool reverse, rotateBy;
	Vector3 v0, v1, shakeOffset;
	Vector3[] path;
	Color c0, c1;
	float f0, f1, p0, p1;
	AudioSource audioSource;
	Component colorTarget;
	System.Random shakeRandom;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		// With an odd count, the last key is silently dropped here, whereas the plugin logs an
		// error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "scale", Hash("scale", scale, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, "rotate", Hash("rotation", rotation, "time", time)); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotateby", args); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, "audio", args); }
	public static void AudioTo(GameObject target, float volume, float pitch, float time) { Launch(target, "audio", Hash("volume", volume, "pitch", pitch, "time", time)); }

	public static int Count(GameObject target)
	{
		int n = 0;
		if (target) foreach (var t in target.GetComponents<iTween>()) if (!t.isStopped) n++;
		return n;
	}
	public static void Stop(GameObject target) { if (target) foreach (var t in target.GetComponents<iTween>()) t.Kill(); }
	public static void Pause(GameObject target) { if (target) foreach (var t in target.GetComponents<iTween>()) t.isPaused = true; }
	public static void Resume(GameObject target) { if (target) foreach (var t in target.GetComponents<iTween>()) t.isPaused = false; }

	/// <summary>
	/// Only time, delay, easetype, looptype, islocal and ignoretimescale are read here; a "speed"
	/// argument, which the plugin turns into a duration, is ignored.
	/// </summary>
	static void Launch(GameObject target, string type, Hashtable args)
	{
		if (!target) return;
		var t = target.AddComponent<iTween>();
		t.type = type == "rotateby" ? "rotate" : type;
		t.rotateBy = type == "rotateby";
		t.args = args;
		if (args.ContainsKey("time")) t.duration = ToFloat(args["time"]);
		if (args.ContainsKey("delay")) t.delay = ToFloat(args["delay"]);
		if (args["easetype"] is EaseType e) t.easeType = e;
		if (args["looptype"] is LoopType l) t.loopType = l;
		t.isLocal = t.rotateBy || args["islocal"] is bool b && b;
		t.ignoreTimeScale = args["ignoretimescale"] is bool i && i;
	}

	static float ToFloat(object o) { return Convert.ToSingle(o); }

	void Kill()
	{
		if (isStopped) return;
		isStopped = true;
		isRunning = false;
		Destroy(this);
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (isStopped || isPaused) return;
		if (!isRunning)
		{
			elapsed += dt;
			if (elapsed < delay) return;
			Begin();
			if (isStopped) return;
			dt = elapsed - delay;
		}
		runTime += dt;
		if (runTime < duration) { Step(runTime / duration); return; }
		if (loopType == LoopType.none)
		{
			Step(1);
			Kill();
			Send("oncomplete", null);
			return;
		}
		while (duration > 0 && runTime >= duration)
		{
			runTime -= duration;
			reverse = !reverse;
		}
		Step(duration > 0 ? runTime / duration : 1);
	}

	void Begin()
	{
		isRunning = true;
		switch (type)
		{
			case "move":
				v0 = isLocal ? transform.localPosition : transform.position;
				var p = args["position"];
				v1 = p is Transform pt ? (isLocal ? pt.localPosition : pt.position) : p is Vector3 pv ? pv : v0;
				if (args["path"] is Vector3[] pa && pa.Length > 0)
				{
					path = pa[0] == v0 ? pa : Prepend(v0, pa);
					v1 = path[path.Length - 1];
				}
				break;
			case "scale":
				v0 = transform.localScale;
				var s = args["scale"];
				v1 = s is Vector3 sv ? sv : s == null ? v0 : Vector3.one * ToFloat(s);
				break;
			case "rotate":
				v0 = (isLocal ? transform.localRotation : transform.rotation).eulerAngles;
				if (rotateBy) { v1 = v0 + (args["amount"] is Vector3 a ? a : Vector3.zero); break; }
				v1 = args["rotation"] is Vector3 rv ? rv : v0;
				v1 = new Vector3(v0.x + DeltaAngle(v0.x, v1.x), v0.y + DeltaAngle(v0.y, v1.y), v0.z + DeltaAngle(v0.z, v1.z));
				break;
			case "color":
				colorTarget = (Graphic)GetComponent<Image>() ?? GetComponent<Text>() ?? (Component)GetComponent<SpriteRenderer>() ?? GetComponent<Renderer>();
				c0 = GetColor();
				c1 = args["color"] is Color c ? c : c0;
				break;
			case "audio":
				audioSource = args["audiosource"] as AudioSource ?? GetComponent<AudioSource>();
				if (!audioSource) { Kill(); return; }
				f0 = audioSource.volume; p0 = audioSource.pitch;
				f1 = args.ContainsKey("volume") ? ToFloat(args["volume"]) : f0;
				p1 = args.ContainsKey("pitch") ? ToFloat(args["pitch"]) : p0;
				break;
			case "value":
				f0 = ToFloat(args["from"]); f1 = ToFloat(args["to"]);
				break;
			case "shake":
				v1 = args["amount"] is Vector3 av ? av : Vector3.zero;
				// A fixed seed of 1 gives every shake the same offsets on every run, whereas the
				// plugin draws its shake offsets from UnityEngine.Random.
				shakeRandom = new System.Random(1);
				break;
		}
		if (type != "value" && type != "shake")
			foreach (var t in GetComponents<iTween>())
				if (t != this && t.isRunning && t.type == type && t.audioSource == audioSource) t.Kill();
		Send("onstart", null);
	}

	void Step(float t)
	{
		float e = Ease(easeType, reverse ? 1 - t : t);
		object value = null;
		switch (type)
		{
			case "move":
				var pos = path != null ? PathPoint(path, e) : v0 + (v1 - v0) * e;
				if (isLocal) transform.localPosition = pos; else transform.position = pos;
				break;
			case "scale": transform.localScale = v0 + (v1 - v0) * e; break;
			case "rotate":
				var q = Quaternion.Euler(v0 + (v1 - v0) * e);
				if (isLocal) transform.localRotation = q; else transform.rotation = q;
				break;
			case "color": SetColor(c0 + (c1 - c0) * e); break;
			case "audio":
				if (!audioSource) break;
				audioSource.volume = f0 + (f1 - f0) * e;
				audioSource.pitch = p0 + (p1 - p0) * e;
				break;
			case "value": value = f0 + (f1 - f0) * e; break;
			case "shake":
				float k = 1 - (reverse ? 1 - t : t);
				var off = new Vector3(v1.x * Rand() * k, v1.y * Rand() * k, v1.z * Rand() * k);
				if (isLocal) transform.localPosition += off - shakeOffset; else transform.position += off - shakeOffset;
				shakeOffset = off;
				break;
		}
		Send("onupdate", value);
	}

	void Send(string key, object value)
	{
		var method = args[key] as string;
		if (string.IsNullOrEmpty(method)) return;
		var target = args[key + "target"] as GameObject ?? gameObject;
		if (!target) return;
		object arg = value ?? args[key + "params"];
		if (arg == null) target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}

	float Rand() { return (float)(shakeRandom.NextDouble() * 2 - 1); }

	Color GetColor()
	{
		switch (colorTarget)
		{
			case Graphic g: return g.color;
			case SpriteRenderer sr: return sr.color;
			case Renderer rd: return rd.material.color;
			default: return Color.white;
		}
	}

	void SetColor(Color c)
	{
		switch (colorTarget)
		{
			case Graphic g: g.color = c; break;
			case SpriteRenderer sr: sr.color = c; break;
			case Renderer rd: rd.material.color = c; break;
		}
	}

	static float DeltaAngle(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	static Vector3[] Prepend(Vector3 first, Vector3[] rest)
	{
		var p = new Vector3[rest.Length + 1];
		p[0] = first;
		Array.Copy(rest, 0, p, 1, rest.Length);
		return p;
	}

	static Vector3 PathPoint(Vector3[] p, float t)
	{
		if (p.Length == 1) return p[0];
		int n = p.Length - 1, i = Math.Min(Math.Max((int)Math.Floor(t * n), 0), n - 1);
		float u = t * n - i;
		Vector3 a = p[Math.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Math.Min(i + 2, n)];
		return 0.5f * (2f * b + (c - a) * u + (2f * a - 5f * b + 4f * c - d) * (u * u) + (3f * b - a - 3f * c + d) * (u * u * u));
	}

	public static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f, s2 = s * 1.525f;
		switch (type)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2 - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
			case EaseType.easeInQuint: return t * t * t * t * t;
			case EaseType.easeOutQuint: { float u = t - 1; return u * u * u * u * u + 1; }
			case EaseType.easeOutCirc: { float u = t - 1; return (float)Math.Sqrt(Math.Max(0, 1 - u * u)); }
			case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
			case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
			case EaseType.easeOutBack: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
			case EaseType.easeInOutBack:
			{
				float u = t * 2;
				if (u < 1) return 0.5f * u * u * ((s2 + 1) * u - s2);
				u -= 2;
				return 0.5f * (u * u * ((s2 + 1) * u + s2) + 2);
			}
			case EaseType.easeOutBounce:
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			case EaseType.easeOutElastic:
			{
				if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
				const float p = 0.3f;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - p / 4) * 2 * Math.PI / p)) + 1;
			}
			case EaseType.easeInOutElastic:
			{
				if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
				const float p = 0.45f;
				float u = t * 2 - 1;
				double w = Math.Sin((u - p / 4) * 2 * Math.PI / p);
				return u < 0 ? (float)(-0.5 * Math.Pow(2, 10 * u) * w) : (float)(0.5 * Math.Pow(2, -10 * u) * w) + 1;
			}
			default: return t;
		}
	}
}
