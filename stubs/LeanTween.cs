// Stand-in replacement for the LeanTween tween library, written from the game's calls (not from the library's source).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The easing curves the game names (Penner's formulas); notUsed and linear run straight.</summary>
public enum LeanTweenType
{
	notUsed,
	linear,
	easeInQuad,
	easeOutQuad,
	easeInOutQuad,
	easeInCubic,
	easeOutCubic,
	easeInQuint,
	easeOutQuint,
	easeInOutSine,
	easeInElastic,
	easeOutElastic,
	easeInOutBounce
}

/// <summary>
/// One tween. It starts once its delay has passed: then onStart runs and the start value is read.
/// Each frame applies from + (to - from) * ease(progress); at the end the exact final value is applied
/// and onComplete runs.
/// </summary>
public class LTDescr
{
	public int id { get; private set; }

	internal GameObject owner;              // cancel(GameObject) matches it; null for delayedCall
	internal bool alive = true;             // false once finished or cancelled
	internal bool paused;
	internal bool ignoreTimeScale;

	float time;
	float delay;
	float passed;
	bool started;
	bool forward = true;
	bool pingPong;
	int legsLeft;                           // ping-pong legs still to run, -1 for forever
	LeanTweenType ease = LeanTweenType.linear;
	Func<Action<float>> begin;              // reads the start value, returns what applies an eased ratio
	Action<float> applyRatio;
	Action onStart;
	Action onComplete;

	internal LTDescr(int id, GameObject owner, float time, Func<Action<float>> begin)
	{
		this.id = id;
		this.owner = owner;
		this.time = time;
		this.begin = begin;
	}

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setIgnoreTimeScale(bool useUnscaledTime) { ignoreTimeScale = useUnscaledTime; return this; }

	/// <summary>Forward and back forever.</summary>
	public LTDescr setLoopPingPong() { return setLoopPingPong(-1); }

	/// <summary>Forward and back <paramref name="loops"/> times, then complete; below 1 means forever.</summary>
	public LTDescr setLoopPingPong(int loops)
	{
		pingPong = true;
		legsLeft = loops < 1 ? -1 : loops * 2;
		return this;
	}

	public LTDescr pause() { paused = true; return this; }
	public LTDescr resume() { paused = false; return this; }

	internal bool OwnerDestroyed { get { return (object)owner != null && owner == null; } }

	internal void RunOnComplete()
	{
		if (onComplete != null)
			onComplete();
	}

	// Frame times add up with rounding errors; this much short of a delay or an end counts as reached.
	const float Epsilon = 1e-5f;

	/// <summary>Advances by dt seconds; true when the tween has just finished (its final value applied).</summary>
	internal bool Tick(float dt)
	{
		if (paused)
			return false;
		if (!started)
		{
			if (delay > dt + Epsilon)
			{
				delay -= dt;
				return false;
			}
			dt = Math.Max(0f, dt - delay);
			delay = 0f;
			started = true;
			if (onStart != null)
				onStart();
			if (!alive)
				return false;
			applyRatio = begin();
		}

		passed += dt;
		while (passed >= time - Epsilon)
		{
			bool moreLegs = pingPong && legsLeft != 0 && legsLeft != 1;
			if (!moreLegs)
			{
				Apply(forward ? 1f : 0f);
				return true;
			}
			if (legsLeft > 0)
				legsLeft--;
			if (time <= Epsilon)
			{
				// A zero-length ping-pong flips once per frame instead of spinning here.
				Apply(forward ? 1f : 0f);
				forward = !forward;
				passed = 0f;
				return false;
			}
			passed = Math.Max(0f, passed - time);
			forward = !forward;
		}
		float p = passed / time;
		Apply(Ease(ease, forward ? p : 1f - p));
		return false;
	}

	void Apply(float ratio)
	{
		if (applyRatio != null)
			applyRatio(ratio);
	}

	internal static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return -t * (t - 2f);
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case LeanTweenType.easeInCubic: return t * t * t;
			case LeanTweenType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
			case LeanTweenType.easeInQuint: return t * t * t * t * t;
			case LeanTweenType.easeOutQuint: { float u = t - 1f; return u * u * u * u * u + 1f; }
			case LeanTweenType.easeInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
			case LeanTweenType.easeInElastic: return EaseInElastic(t);
			case LeanTweenType.easeOutElastic: return EaseOutElastic(t);
			case LeanTweenType.easeInOutBounce:
				return t < 0.5f ? (1f - EaseOutBounce(1f - 2f * t)) * 0.5f : EaseOutBounce(2f * t - 1f) * 0.5f + 0.5f;
			default: return t;
		}
	}

	const float ElasticPeriod = 0.3f;

	static float EaseInElastic(float t)
	{
		if (t <= 0f) return 0f;
		if (t >= 1f) return 1f;
		float s = ElasticPeriod / 4f;
		float u = t - 1f;
		return -(float)(Math.Pow(2, 10 * u) * Math.Sin((u - s) * (2 * Math.PI) / ElasticPeriod));
	}

	static float EaseOutElastic(float t)
	{
		if (t <= 0f) return 0f;
		if (t >= 1f) return 1f;
		float s = ElasticPeriod / 4f;
		return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - s) * (2 * Math.PI) / ElasticPeriod)) + 1f;
	}

	static float EaseOutBounce(float t)
	{
		if (t < 1f / 2.75f)
			return 7.5625f * t * t;
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}

/// <summary>
/// Starts, cancels and pauses tweens. A hidden object ("~LeanTween") with a behaviour advances them
/// every frame; it is made when the first tween starts, and made again (dropping the old tweens) if
/// it has been destroyed.
/// </summary>
public static class LeanTween
{
	static List<LTDescr> tweens;
	static LeanTweenRunner runner;
	static int lastId;

	static List<LTDescr> Tweens
	{
		get
		{
			if (tweens == null)
				tweens = new List<LTDescr>();
			return tweens;
		}
	}

	static LTDescr Add(GameObject owner, float time, Func<Action<float>> begin)
	{
		if (runner == null)
		{
			Tweens.Clear();
			GameObject host = new GameObject("~LeanTween");
			runner = host.AddComponent<LeanTweenRunner>();
		}
		lastId++;
		LTDescr d = new LTDescr(lastId, owner, time, begin);
		Tweens.Add(d);
		return d;
	}

	internal static bool IsRunner(LeanTweenRunner r)
	{
		return (object)runner == r;
	}

	/// <summary>Advances every tween of the list as it stood when the frame began.</summary>
	internal static void Advance(float scaledDt, float unscaledDt)
	{
		List<LTDescr> list = Tweens;
		if (list.Count == 0)
			return;
		LTDescr[] snapshot = list.ToArray();
		foreach (LTDescr d in snapshot)
		{
			if (!d.alive)
				continue;
			if (d.OwnerDestroyed)
			{
				Remove(d);
				continue;
			}
			bool done = d.Tick(d.ignoreTimeScale ? unscaledDt : scaledDt);
			if (done && d.alive)
			{
				Remove(d);
				d.RunOnComplete();
			}
		}
	}

	static void Remove(LTDescr d)
	{
		d.alive = false;
		Tweens.Remove(d);
	}

	static float L(float from, float to, float e)
	{
		return e == 1f ? to : from + (to - from) * e;
	}

	static Vector2 L(Vector2 from, Vector2 to, float e)
	{
		return new Vector2(L(from.x, to.x, e), L(from.y, to.y, e));
	}

	static Vector3 L(Vector3 from, Vector3 to, float e)
	{
		return new Vector3(L(from.x, to.x, e), L(from.y, to.y, e), L(from.z, to.z, e));
	}

	static Color L(Color from, Color to, float e)
	{
		return new Color(L(from.r, to.r, e), L(from.g, to.g, e), L(from.b, to.b, e), L(from.a, to.a, e));
	}

	// ---- values and timers

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(gameObject, time, () => e => callOnUpdate(L(from, to, e)));
	}

	public static LTDescr value(GameObject gameObject, Action<Vector2> callOnUpdate, Vector2 from, Vector2 to, float time)
	{
		return Add(gameObject, time, () => e => callOnUpdate(L(from, to, e)));
	}

	/// <summary>A tween of nothing: the game uses it as a timer for its onComplete.</summary>
	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		return Add(gameObject, time, () => null);
	}

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		return Add(null, delayTime, () => null).setOnComplete(callback);
	}

	// ---- scale

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Add(gameObject, time, () =>
		{
			Vector3 from = gameObject.transform.localScale;
			return e => gameObject.transform.localScale = L(from, to, e);
		});
	}

	public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
	{
		return Add(rectTrans.gameObject, time, () =>
		{
			Vector3 from = rectTrans.localScale;
			return e => rectTrans.localScale = L(from, to, e);
		});
	}

	public static LTDescr scaleX(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, to, time, t => t.localScale.x, (t, v) => { Vector3 s = t.localScale; s.x = v; t.localScale = s; });
	}

	public static LTDescr scaleY(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, to, time, t => t.localScale.y, (t, v) => { Vector3 s = t.localScale; s.y = v; t.localScale = s; });
	}

	public static LTDescr scaleZ(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, to, time, t => t.localScale.z, (t, v) => { Vector3 s = t.localScale; s.z = v; t.localScale = s; });
	}

	// ---- move

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, to, time, t => t.localPosition.y, (t, v) => { Vector3 p = t.localPosition; p.y = v; t.localPosition = p; });
	}

	public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, to, time, t => t.localPosition.z, (t, v) => { Vector3 p = t.localPosition; p.z = v; t.localPosition = p; });
	}

	public static LTDescr moveZ(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, to, time, t => t.position.z, (t, v) => { Vector3 p = t.position; p.z = v; t.position = p; });
	}

	/// <summary>Moves a UI element's anchoredPosition.x.</summary>
	public static LTDescr moveX(RectTransform rectTrans, float to, float time)
	{
		return Add(rectTrans.gameObject, time, () =>
		{
			float from = rectTrans.anchoredPosition.x;
			return e =>
			{
				Vector2 p = rectTrans.anchoredPosition;
				p.x = L(from, to, e);
				rectTrans.anchoredPosition = p;
			};
		});
	}

	// ---- rotate

	/// <summary>Turns eulerAngles to the given angles, each axis the short way round (see closestRot).</summary>
	public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
	{
		return Add(gameObject, time, () =>
		{
			Vector3 from = gameObject.transform.eulerAngles;
			Vector3 target = new Vector3(closestRot(from.x, to.x), closestRot(from.y, to.y), closestRot(from.z, to.z));
			return e => gameObject.transform.eulerAngles = L(from, target, e);
		});
	}

	/// <summary>Turns localEulerAngles from their current values to the given ones (no wrapping).</summary>
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
	{
		return Add(gameObject, time, () =>
		{
			Vector3 from = gameObject.transform.localEulerAngles;
			return e => gameObject.transform.localEulerAngles = L(from, to, e);
		});
	}

	/// <summary>Turns eulerAngles.x from its current value (0 to 360) to the given angle (no wrapping).</summary>
	public static LTDescr rotateX(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, to, time, t => t.eulerAngles.x, (t, v) => { Vector3 a = t.eulerAngles; a.x = v; t.eulerAngles = a; });
	}

	/// <summary>Turns eulerAngles.z from its current value (0 to 360) to the given angle (no wrapping).</summary>
	public static LTDescr rotateZ(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, to, time, t => t.eulerAngles.z, (t, v) => { Vector3 a = t.eulerAngles; a.z = v; t.eulerAngles = a; });
	}

	/// <summary>The angle <paramref name="to"/>, shifted by whole turns to lie within half a turn of <paramref name="from"/>.</summary>
	public static float closestRot(float from, float to)
	{
		float turns = (float)Math.Floor((to - from + 180f) / 360f);
		return to - turns * 360f;
	}

	static LTDescr TweenAxis(GameObject gameObject, float to, float time, Func<Transform, float> get, Action<Transform, float> set)
	{
		return Add(gameObject, time, () =>
		{
			float from = get(gameObject.transform);
			return e => set(gameObject.transform, L(from, to, e));
		});
	}

	// ---- colour

	/// <summary>Fades the alpha of the Text on that RectTransform.</summary>
	public static LTDescr textAlpha(RectTransform rectTransform, float to, float time)
	{
		Text text = rectTransform.GetComponent<Text>();
		return Add(rectTransform.gameObject, time, () =>
		{
			if (text == null)
				return null;
			float from = text.color.a;
			return e =>
			{
				Color c = text.color;
				c.a = L(from, to, e);
				text.color = c;
			};
		});
	}

	/// <summary>Fades the alpha of the UI graphic (Image, Text, ...) on the object.</summary>
	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		Graphic graphic = gameObject.GetComponent<Graphic>();
		return Add(gameObject, time, () =>
		{
			if (graphic == null)
				return null;
			float from = graphic.color.a;
			return e =>
			{
				Color c = graphic.color;
				c.a = L(from, to, e);
				graphic.color = c;
			};
		});
	}

	/// <summary>Tweens the colour (alpha too) of the Image on that RectTransform.</summary>
	public static LTDescr color(RectTransform rectTransform, Color to, float time)
	{
		Image image = rectTransform.GetComponent<Image>();
		return Add(rectTransform.gameObject, time, () =>
		{
			if (image == null)
				return null;
			Color from = image.color;
			return e => image.color = L(from, to, e);
		});
	}

	// ---- control

	/// <summary>Stops the object's tweens (those whose target is that object), without their onComplete.</summary>
	public static void cancel(GameObject gameObject)
	{
		List<LTDescr> list = Tweens;
		for (int i = list.Count - 1; i >= 0; i--)
		{
			LTDescr d = list[i];
			if ((object)d.owner != null && ReferenceEquals(d.owner, gameObject))
			{
				d.alive = false;
				list.RemoveAt(i);
			}
		}
	}

	/// <summary>Stops the tween with that id, without its onComplete.</summary>
	public static void cancel(int uniqueId)
	{
		List<LTDescr> list = Tweens;
		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (list[i].id == uniqueId)
			{
				list[i].alive = false;
				list.RemoveAt(i);
			}
		}
	}

	/// <summary>Stops every tween and timer, without their onComplete.</summary>
	public static void cancelAll()
	{
		List<LTDescr> list = Tweens;
		foreach (LTDescr d in list)
			d.alive = false;
		list.Clear();
	}

	public static void pauseAll()
	{
		foreach (LTDescr d in Tweens)
			d.paused = true;
	}

	public static void resumeAll()
	{
		foreach (LTDescr d in Tweens)
			d.paused = false;
	}
}

/// <summary>The hidden behaviour that advances the tweens each frame (scaled or unscaled time per tween).</summary>
internal class LeanTweenRunner : MonoBehaviour
{
	void Update()
	{
		// A runner left over from before a reset of LeanTween's state does nothing.
		if (!LeanTween.IsRunner(this))
			return;
		LeanTween.Advance(Time.deltaTime, Time.unscaledDeltaTime);
	}
}
