// Stand-in for iTween and iTweenExtensions: tweens of position, scale and values that advance with the engine's simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum EaseType { linear, easeInCubic, easeInQuart }

public enum LoopType { none, loop, pingPong }

/// <summary>Each tween is a component on the tweened object; a new tween of the same kind replaces the old one.</summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInCubic, easeInQuart }

	public enum LoopType { none, loop, pingPong }

	string kind;
	Dictionary<string, object> args;
	float time = 1, delay, elapsed;
	LoopType loopType;
	EaseType easeType;
	bool begun;
	Vector3 from, to;
	Vector3[] path;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		// An odd count of arguments drops the last key silently here; iTween's Hash logs an error
		// and gives null.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			h[args[i]] = args[i + 1];
		}
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "punch", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

	public static void Stop()
	{
		foreach (iTween t in Engine.components.OfType<iTween>().ToArray()) {
			DestroyImmediate(t);
		}
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.components.OfType<iTween>().ToArray()) {
			DestroyImmediate(t);
		}
	}

	static void Launch(GameObject target, string kind, Hashtable hash)
	{
		foreach (iTween old in target.components.OfType<iTween>().Where(t => t.kind == kind && kind != "value").ToArray()) {
			DestroyImmediate(old);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in hash) {
			tween.args[e.Key.ToString()] = e.Value;
		}
		tween.time = tween.Get("time", 1f);
		tween.delay = tween.Get("delay", 0f);
		tween.loopType = (LoopType)Enum.Parse(typeof(LoopType), tween.Get<object>("looptype", "none").ToString());
		// A tween with no easetype is linear in this stub; iTween's own default is easeOutExpo.
		tween.easeType = (EaseType)Enum.Parse(typeof(EaseType), tween.Get<object>("easetype", "linear").ToString());
	}

	T Get<T>(string key, T fallback)
	{
		object v;
		if (!args.TryGetValue(key, out v) || v == null) {
			return fallback;
		}
		return typeof(T) == typeof(float) ? (T)(object)Convert.ToSingle(v) : (T)v;
	}

	void Begin()
	{
		begun = true;
		path = Get<Vector3[]>("path", null);
		from = kind == "scale" || kind == "punch" ? transform.localScale : transform.position;
		to = Get(kind == "scale" ? "scale" : kind == "move" ? "position" : "amount", from);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) {
			return;
		}
		if (!begun) {
			Begin();
		}
		float raw = time <= 0 ? 1 : (elapsed - delay) / time;
		float p = loopType == LoopType.none ? Mathf.Clamp01(raw) : loopType == LoopType.loop ? raw % 1 : 1 - Mathf.Abs(raw % 2 - 1);
		Apply(easeType == EaseType.easeInCubic ? p * p * p : easeType == EaseType.easeInQuart ? p * p * p * p : p, loopType == LoopType.none && raw >= 1);
		if (loopType == LoopType.none && raw >= 1) {
			DestroyImmediate(this);
			string complete = Get<string>("oncomplete", null);
			if (complete != null) {
				Get("oncompletetarget", gameObject).SendMessage(complete, Get<object>("oncompleteparams", null));
			}
		}
	}

	void Apply(float p, bool done)
	{
		switch (kind) {
		case "move":
			if (done) {
				transform.position = path != null ? path[path.Length - 1] : to;
			} else if (path != null) {
				// A path is followed in straight segments between its points, one equal share of
				// the time each; iTween itself curves the path through its points.
				float s = p * (path.Length - 1);
				int i = Math.Min((int)s, path.Length - 2);
				transform.position = Vector3.Lerp(path[i], path[i + 1], s - i);
			} else {
				transform.position = Vector3.Lerp(from, to, p);
			}
			break;
		case "scale":
			transform.localScale = done ? to : Vector3.Lerp(from, to, p);
			break;
		case "shake":
			Vector3 jitter = new Vector3(to.x * UnityEngine.Random.Range(-1f, 1f), to.y * UnityEngine.Random.Range(-1f, 1f), to.z * UnityEngine.Random.Range(-1f, 1f));
			transform.position = done ? from : from + jitter * (1 - p);
			break;
		case "punch":
			transform.localScale = from + to * (Mathf.Sin(p * (float)Math.PI) * (1 - p));
			break;
		case "value":
			Get("onupdatetarget", gameObject).SendMessage(Get<string>("onupdate", string.Empty), Color.Lerp(Get("from", new Color()), Get("to", new Color()), p));
			break;
		}
	}
}

public static class iTweenExtensions
{
	public static void Init(GameObject target) { }

	public static void PunchScale(GameObject target, Vector3 amount, float time, float delay)
	{
		iTween.PunchScale(target, iTween.Hash("amount", amount, "time", time, "delay", delay));
	}

	public static void MoveTo(GameObject target, Vector3 position, float time, float delay, EaseType easeType, LoopType loopType = LoopType.none)
	{
		iTween.MoveTo(target, iTween.Hash("position", position, "time", time, "delay", delay, "easetype", easeType, "looptype", loopType));
	}
}
