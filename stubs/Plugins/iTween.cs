// Replacement of the iTween tweening plug-in (outside code), written from the game's calls: Init,
// Hash, ValueTo, MoveTo, Stop and EaseType. Tweens run on the host's simulated time and reach their
// "onupdate" and "oncomplete" callbacks by method name. Not the plug-in's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutExpo }

	private class Tween
	{
		public object from, to;
		public bool move;
		public float time, delay, elapsed;
		public EaseType ease;
		public Hashtable args;
	}

	[NonSerialized] private readonly List<Tween> tweens = new List<Tween>();

	public static Hashtable Hash (params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void Init (GameObject target)
	{
		if (target.GetComponent<iTween>() == null) target.AddComponent<iTween>();
	}

	/// <summary>Tweens a float or a Vector3 from "from" to "to", handing each value to "onupdate".</summary>
	public static void ValueTo (GameObject target, Hashtable args)
	{
		Add(target, new Tween { from = args["from"], to = args["to"], args = args });
	}

	/// <summary>Moves the object to "position", over "time" or at "speed" units a second.</summary>
	public static void MoveTo (GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.position;
		Vector3 to = (Vector3)args["position"];
		Add(target, new Tween { from = from, to = to, move = true, args = args });
	}

	public static void Stop (GameObject target)
	{
		iTween component = target.GetComponent<iTween>();
		if (component != null) component.tweens.Clear();
	}

	private static void Add (GameObject target, Tween tween)
	{
		if (tween.args.ContainsKey("speed")) tween.time = Vector3.Distance((Vector3)tween.from, (Vector3)tween.to) / Convert.ToSingle(tween.args["speed"]);
		else tween.time = tween.args.ContainsKey("time") ? Convert.ToSingle(tween.args["time"]) : 1f;
		tween.delay = tween.args.ContainsKey("delay") ? Convert.ToSingle(tween.args["delay"]) : 0f;
		tween.ease = tween.args.ContainsKey("easetype") ? (EaseType)tween.args["easetype"] : EaseType.easeOutExpo;
		Init(target);
		target.GetComponent<iTween>().tweens.Add(tween);
	}

	private static float Ease (EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			default: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		}
	}

	void Update ()
	{
		foreach (Tween tween in tweens.ToList())
		{
			if (!tweens.Contains(tween)) continue;
			tween.elapsed += Time.deltaTime;
			if (tween.elapsed < tween.delay) continue;
			float t = tween.time <= 0f ? 1f : Mathf.Clamp01((tween.elapsed - tween.delay) / tween.time);
			float e = Ease(tween.ease, t);
			object value = tween.from is Vector3 a
				? (object)(a + ((Vector3)tween.to - a) * e)
				: Convert.ToSingle(tween.from) + (Convert.ToSingle(tween.to) - Convert.ToSingle(tween.from)) * e;
			if (tween.move) transform.position = (Vector3)value;
			Callback(tween.args, "onupdate", value);
			if (t >= 1f)
			{
				tweens.Remove(tween);
				Callback(tween.args, "oncomplete", tween.args["oncompleteparams"]);
			}
		}
	}

	private void Callback (Hashtable args, string name, object value)
	{
		if (!(args[name] is string method)) return;
		GameObject target = args[name + "target"] as GameObject ?? gameObject;
		if (target) target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}
}
