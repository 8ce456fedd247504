// Stand-in for the LeanTween tweening plug-in (global namespace): the static calls the game makes
// and LTDescr. Tweens run on game time (EngineHost.FrameUpdated), interpolate linearly from the
// value at their first frame, set the exact end value when `time` has passed and then fire the
// completion callback. LTRect, LTSpline and LTBezierPath exist only for src/ILeanTween.cs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Static entry points that start tweens.</summary>
public static partial class LeanTween
{
	private static readonly List<LTDescr> sTweens = new List<LTDescr>();

	static LeanTween()
	{
		EngineHost.FrameUpdated += Update;
		EngineHost.Resetting += sTweens.Clear;
	}

	/// <summary>Fades the alpha of the renderers' materials on gameObject and its children.</summary>
	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		return Push(gameObject, time, () =>
		{
			float from = 1f;
			List<Material> materials = new List<Material>();
			foreach (Renderer renderer in CollectRenderers(gameObject.transform, new List<Renderer>()))
			{
				Material material = renderer.material;
				if (material != null)
				{
					if (materials.Count == 0)
					{
						from = material.color.a;
					}
					materials.Add(material);
				}
			}
			return pRatio =>
			{
				float a = Lerp(from, to, pRatio);
				foreach (Material material in materials)
				{
					Color c = material.color;
					c.a = a;
					material.color = c;
				}
			};
		});
	}

	/// <summary>Fades the alpha of the Image/RawImage on rectTrans and of those below it.</summary>
	public static LTDescr alpha(RectTransform rectTrans, float to, float time)
	{
		return Push(rectTrans, time, () =>
		{
			List<Graphic> graphics = CollectGraphics(rectTrans, false);
			float from = graphics.Count > 0 && graphics[0].transform == rectTrans ? graphics[0].color.a : 1f;
			return pRatio => SetAlpha(graphics, Lerp(from, to, pRatio));
		});
	}

	/// <summary>Tweens the colour of the Image/RawImage on rectTrans and of those below it.</summary>
	public static LTDescr color(RectTransform rectTrans, Color to, float time)
	{
		return Push(rectTrans, time, () =>
		{
			List<Graphic> graphics = CollectGraphics(rectTrans, false);
			Color from = graphics.Count > 0 && graphics[0].transform == rectTrans ? graphics[0].color : to;
			return pRatio => SetColor(graphics, Lerp(from, to, pRatio));
		});
	}

	/// <summary>Fades the alpha of the Text on rectTransform and of the Texts below it.</summary>
	public static LTDescr textAlpha(RectTransform rectTransform, float to, float time)
	{
		return Push(rectTransform, time, () =>
		{
			List<Graphic> texts = CollectGraphics(rectTransform, true);
			float from = texts.Count > 0 && texts[0].transform == rectTransform ? texts[0].color.a : 1f;
			return pRatio => SetAlpha(texts, Lerp(from, to, pRatio));
		});
	}

	/// <summary>Tweens the colour of the Text on rectTransform and of the Texts below it.</summary>
	public static LTDescr textColor(RectTransform rectTransform, Color to, float time)
	{
		return Push(rectTransform, time, () =>
		{
			List<Graphic> texts = CollectGraphics(rectTransform, true);
			Color from = texts.Count > 0 && texts[0].transform == rectTransform ? texts[0].color : to;
			return pRatio => SetColor(texts, Lerp(from, to, pRatio));
		});
	}

	/// <summary>Moves gameObject's local x position to `to`.</summary>
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		return Push(gameObject, time, () =>
		{
			Transform t = gameObject.transform;
			float from = t.localPosition.x;
			return pRatio =>
			{
				Vector3 p = t.localPosition;
				p.x = Lerp(from, to, pRatio);
				t.localPosition = p;
			};
		});
	}

	/// <summary>Turns gameObject's local Euler angles to `to`.</summary>
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
	{
		return Push(gameObject, time, () =>
		{
			Transform t = gameObject.transform;
			Vector3 from = t.localEulerAngles;
			// Each angle takes the short way round, as LeanTween does.
			Vector3 target = new Vector3(ClosestRot(from.x, to.x), ClosestRot(from.y, to.y), ClosestRot(from.z, to.z));
			return pRatio => t.localEulerAngles = pRatio >= 1f ? to : Lerp(from, target, pRatio);
		});
	}

	/// <summary>Scales gameObject's localScale to `to`.</summary>
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Push(gameObject, time, () =>
		{
			Transform t = gameObject.transform;
			Vector3 from = t.localScale;
			return pRatio => t.localScale = Lerp(from, to, pRatio);
		});
	}

	/// <summary>Advances every running tween by pDeltaTime of game time.</summary>
	private static void Update(float pDeltaTime)
	{
		foreach (LTDescr tween in sTweens.ToArray())
		{
			if (!sTweens.Contains(tween))
			{
				continue;
			}
			// A tween whose object has been destroyed is dropped without its callback.
			if (tween.mTarget == null)
			{
				sTweens.Remove(tween);
				continue;
			}
			if (tween.mApply == null)
			{
				tween.mApply = tween.mInit();
			}
			tween.mPassed += pDeltaTime;
			bool finished = tween.mTime <= 0f || tween.mPassed >= tween.mTime;
			tween.mApply(finished ? 1f : tween.mPassed / tween.mTime);
			if (finished)
			{
				sTweens.Remove(tween);
				if (tween.onComplete != null)
				{
					tween.onComplete();
				}
			}
		}
	}

	internal static void Remove(LTDescr pTween)
	{
		sTweens.Remove(pTween);
	}

	private static LTDescr Push(UnityEngine.Object pTarget, float pTime, Func<Action<float>> pInit)
	{
		if (pTarget == null)
		{
			throw new ArgumentNullException("gameObject", "LeanTween: no object to tween.");
		}
		LTDescr tween = new LTDescr(pTarget, pTime, pInit);
		sTweens.Add(tween);
		return tween;
	}

	/// <summary>
	/// The Text graphics (pTexts) or the Image/RawImage graphics of pRoot and of every object below
	/// it, pRoot's own first.
	/// </summary>
	private static List<Graphic> CollectGraphics(Transform pRoot, bool pTexts)
	{
		List<Graphic> result = new List<Graphic>();
		Collect(pRoot, pTexts, result);
		return result;
	}

	private static void Collect(Transform pNode, bool pTexts, List<Graphic> pResult)
	{
		if (pTexts)
		{
			Text text = pNode.GetComponent<Text>();
			if (text != null)
			{
				pResult.Add(text);
			}
		}
		else
		{
			Graphic image = pNode.GetComponent<Image>();
			if (image == null)
			{
				image = pNode.GetComponent<RawImage>();
			}
			if (image != null)
			{
				pResult.Add(image);
			}
		}
		for (int i = 0; i < pNode.childCount; i++)
		{
			Collect(pNode.GetChild(i), pTexts, pResult);
		}
	}

	private static void SetAlpha(List<Graphic> pGraphics, float pAlpha)
	{
		foreach (Graphic graphic in pGraphics)
		{
			if (graphic != null)
			{
				Color c = graphic.color;
				c.a = pAlpha;
				graphic.color = c;
			}
		}
	}

	private static void SetColor(List<Graphic> pGraphics, Color pColor)
	{
		foreach (Graphic graphic in pGraphics)
		{
			if (graphic != null)
			{
				graphic.color = pColor;
			}
		}
	}

	private static List<Renderer> CollectRenderers(Transform pNode, List<Renderer> pResult)
	{
		Renderer renderer = pNode.GetComponent<Renderer>();
		if (renderer != null)
		{
			pResult.Add(renderer);
		}
		for (int i = 0; i < pNode.childCount; i++)
		{
			CollectRenderers(pNode.GetChild(i), pResult);
		}
		return pResult;
	}

	private static float Lerp(float pFrom, float pTo, float pRatio)
	{
		return pFrom + (pTo - pFrom) * pRatio;
	}

	private static Vector3 Lerp(Vector3 pFrom, Vector3 pTo, float pRatio)
	{
		return new Vector3(Lerp(pFrom.x, pTo.x, pRatio), Lerp(pFrom.y, pTo.y, pRatio), Lerp(pFrom.z, pTo.z, pRatio));
	}

	private static Color Lerp(Color pFrom, Color pTo, float pRatio)
	{
		return new Color(Lerp(pFrom.r, pTo.r, pRatio), Lerp(pFrom.g, pTo.g, pRatio), Lerp(pFrom.b, pTo.b, pRatio), Lerp(pFrom.a, pTo.a, pRatio));
	}

	/// <summary>pTo moved by whole turns to within 180° of pFrom.</summary>
	private static float ClosestRot(float pFrom, float pTo)
	{
		float minusWhole = 0f - (360f - pTo);
		float plusWhole = 360f + pTo;
		float toDiffAbs = Math.Abs(pTo - pFrom);
		float minusDiff = Math.Abs(minusWhole - pFrom);
		float plusDiff = Math.Abs(plusWhole - pFrom);
		if (toDiffAbs < minusDiff && toDiffAbs < plusDiff)
		{
			return pTo;
		}
		return minusDiff < plusDiff ? minusWhole : plusWhole;
	}
}

/// <summary>One running tween: its completion callback and cancel().</summary>
public partial class LTDescr
{
	/// <summary>Called once when the tween has reached its end value (may be assigned directly).</summary>
	public Action onComplete;

	internal readonly UnityEngine.Object mTarget;
	internal readonly float mTime;
	internal readonly Func<Action<float>> mInit;
	internal Action<float> mApply;
	internal float mPassed;

	internal LTDescr(UnityEngine.Object pTarget, float pTime, Func<Action<float>> pInit)
	{
		mTarget = pTarget;
		mTime = pTime;
		mInit = pInit;
	}

	/// <summary>Sets the completion callback.</summary>
	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	/// <summary>Stops the tween where it is, without calling its completion callback.</summary>
	public LTDescr cancel()
	{
		LeanTween.Remove(this);
		return this;
	}
}

/// <summary>LeanTween's GUI rectangle; only named by src/ILeanTween.cs.</summary>
public partial class LTRect
{
}

/// <summary>LeanTween's spline path; only named by src/ILeanTween.cs.</summary>
public partial class LTSpline
{
}

/// <summary>LeanTween's Bézier path; only named by src/ILeanTween.cs.</summary>
public partial class LTBezierPath
{
}
