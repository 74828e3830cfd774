// Stand-in for the iTween animation plugin: ValueTo tweens a float, int, Vector2, Vector3 or Rect on scaled
// time as a component on the target (so it dies with it) and sends the value by name each frame (the last one
// exactly "to"), then "oncomplete"; PunchRotation and ShakePosition run for their time without moving anything
// (both end where they started).
using System;
using System.Collections;
using UnityEngine;
using UnityStandIn;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutQuint,
		spring
	}

	public enum LoopType
	{
		none,
		loop
	}

	object from;
	object to;
	float duration = 1f;
	float delay;
	float elapsed;
	EaseType easeType = EaseType.linear;
	LoopType loopType = LoopType.none;
	string onUpdate;
	string onComplete;
	GameObject onUpdateTarget;
	GameObject onCompleteTarget;
	bool sendsValues;

	public static Hashtable Hash(params object[] args)
	{
		var hashtable = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hashtable[args[i]] = args[i + 1];
		}
		return hashtable;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, false); }

	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, false); }

	static void Launch(GameObject target, Hashtable args, bool sendsValues)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.sendsValues = sendsValues;
		tween.from = args["from"];
		tween.to = args["to"];
		if (args.ContainsKey("time"))
		{
			tween.duration = Convert.ToSingle(args["time"]);
		}
		if (args.ContainsKey("delay"))
		{
			tween.delay = Convert.ToSingle(args["delay"]);
		}
		if (args.ContainsKey("easetype"))
		{
			tween.easeType = (EaseType)args["easetype"];
		}
		if (args.ContainsKey("looptype"))
		{
			tween.loopType = (LoopType)args["looptype"];
		}
		tween.onUpdate = args["onupdate"] as string;
		tween.onComplete = args["oncomplete"] as string;
		tween.onUpdateTarget = args["onupdatetarget"] as GameObject ?? target;
		tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay)
		{
			return;
		}
		float progress = duration > 0f ? Math.Min((elapsed - delay) / duration, 1f) : 1f;
		if (sendsValues && onUpdate != null)
		{
			object value = progress < 1f ? Interpolate(Ease(progress)) : to;
			Engine.Send(onUpdateTarget, onUpdate, value, true, false, true);
		}
		if (progress < 1f)
		{
			return;
		}
		if (sendsValues && onComplete != null)
		{
			Engine.Send(onCompleteTarget, onComplete, null, false, false, true);
		}
		if (loopType == LoopType.loop)
		{
			elapsed = delay;
		}
		else
		{
			Destroy(this);
		}
	}

	float Ease(float t)
	{
		switch (easeType)
		{
			case EaseType.easeOutQuint:
				return 1f - (float)Math.Pow(1f - t, 5);
			case EaseType.spring:
				// Overshoots past the end, swings back and settles on it.
				return 1f - (float)(Math.Cos(t * Math.PI * 2.5) * Math.Pow(1f - t, 2));
			default:
				return t;
		}
	}

	object Interpolate(float e)
	{
		if (from is Vector3)
		{
			Vector3 a = (Vector3)from, b = (Vector3)to;
			return new Vector3(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e), Lerp(a.z, b.z, e));
		}
		if (from is Vector2)
		{
			Vector2 a = (Vector2)from, b = (Vector2)to;
			return new Vector2(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e));
		}
		if (from is Rect)
		{
			Rect a = (Rect)from, b = (Rect)to;
			return new Rect(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e), Lerp(a.width, b.width, e), Lerp(a.height, b.height, e));
		}
		return Lerp(Convert.ToSingle(from), Convert.ToSingle(to), e);
	}

	static float Lerp(float a, float b, float e) { return a + (b - a) * e; }
}
