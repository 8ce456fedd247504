/*
 * Declares the contract of a tweening service. Every method that creates a tween returns an
 * LTDescr, and it can aim at a GameObject, an LTRect or a RectTransform. Tweens can be found again
 * through a GameObject, an LTRect or an int uniqueId, and the same handles are used for descr,
 * isTweening, pause, resume and cancel. Only signatures are given, so timing, easing, id
 * assignment and behaviour on null targets all belong to the implementing class.
 */
using System;
using UnityEngine;

public interface ILeanTween {
	//用ID删除Tween
	void removeTween(int i, int uniqueId);
	
	//ID删除Tween
	void removeTween(int i);

	/// <summary>
	/// Takes an array a and a single Vector3 b. The signature alone does not fix whether the
	/// returned array is a itself or a new one.
	/// </summary>
	Vector3[] add(Vector3[] a, Vector3 b);

	//最近的角度
	float closestRot(float from, float to);
	//Cancel所有Tween
	void cancelAll();

	//调用完毕 Cancel所有Tween
	void cancelAll(bool callComplete);

	//Cancel制定GameObj
	void cancel(GameObject gameObject);

	/// <summary>
	/// Same as the one-argument cancel, but adds a callOnComplete flag that the implementer
	/// receives with the target.
	/// </summary>
	void cancel(GameObject gameObject, bool callOnComplete);

	/// <summary>
	/// Narrows a GameObject cancel to one tween, taking the same int uniqueId parameter that descr,
	/// pause and resume take.
	/// </summary>
	void cancel(GameObject gameObject, int uniqueId);

	/// <summary>
	/// LTRect tweens can be cancelled here only together with a uniqueId; no LTRect-only cancel is
	/// declared.
	/// </summary>
	void cancel(LTRect ltRect, int uniqueId);

	/// <summary>
	/// Cancels by id alone, with no target object.
	/// </summary>
	void cancel(int uniqueId);

	/// <summary>
	/// The id-only cancel with the callOnComplete flag, matching the GameObject pair above.
	/// </summary>
	void cancel(int uniqueId, bool callOnComplete);

	//根据ID取出描述
	LTDescr descr(int uniqueId);

	//根据ID取出描述
	LTDescr description(int uniqueId);

	//根据GameObject取出多个描述
	LTDescr[] descriptions(GameObject gameObject = null);

	//暂停指定ID
	void pause(int uniqueId);

	//暂停指定GameObj
	void pause(GameObject gameObject);

	//暂停所有
	void pauseAll();

	//继续所有
	void resumeAll();

	//继续
	void resume(int uniqueId);

	//继续
	void resume(GameObject gameObject);

	//获取GameObj的Tween状态
	bool isTweening(GameObject gameObject = null);

	//根据ID取出Tween状态
	bool isTweening(int uniqueId);

	/// <summary>
	/// The third isTweening form. The others take an optional GameObject, which defaults to null,
	/// and an int uniqueId.
	/// </summary>
	bool isTweening(LTRect ltRect);

	/// <summary>
	/// Takes four control points a to d. arrowSize defaults to 0.0f and arrowTransform to null, so
	/// a caller may pass only the points.
	/// </summary>
	void drawBezierPath(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float arrowSize = 0.0f, Transform arrowTransform = null);

	//选项
	LTDescr options(LTDescr seed);
	/// <summary>
	/// Parameterless form of options. The overload above takes an existing LTDescr as seed.
	/// </summary>
	LTDescr options();

	/// <summary>
	/// A read-only property, so callers can get this object but not replace it.
	/// </summary>
	GameObject tweenEmpty { get; } //空物体

	LTDescr alpha(GameObject gameObject, float to, float time);

	LTDescr alpha(LTRect ltRect, float to, float time);

	LTDescr alphaVertex(GameObject gameObject, float to, float time);

	LTDescr color(GameObject gameObject, Color to, float time);

	/// <summary>
	/// delayedCall has four forms: with or without a GameObject, and with an Action or an
	/// Action&lt;object&gt; callback.
	/// </summary>
	LTDescr delayedCall(float delayTime, Action callback);

	LTDescr delayedCall(float delayTime, Action<object> callback);

	LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback);

	LTDescr delayedCall(GameObject gameObject, float delayTime, Action<object> callback);

	LTDescr destroyAfter(LTRect rect, float delayTime);
	
	LTDescr move(GameObject gameObject, Vector3 to, float time);
	
	LTDescr move(GameObject gameObject, Vector2 to, float time);
	
	/// <summary>
	/// Vector3[] gives a list of points instead of one destination. The LTBezierPath and LTSpline
	/// overloads take ready-made path objects.
	/// </summary>
	LTDescr move(GameObject gameObject, Vector3[] to, float time);
	
	LTDescr move(GameObject gameObject, LTBezierPath to, float time);
	
	LTDescr move(GameObject gameObject, LTSpline to, float time);
	
	LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time);
	
	LTDescr moveSplineLocal(GameObject gameObject, Vector3[] to, float time);

	LTDescr move(LTRect ltRect, Vector2 to, float time);

	LTDescr moveMargin(LTRect ltRect, Vector2 to, float time);

	LTDescr moveX(GameObject gameObject, float to, float time);
	
	LTDescr moveY(GameObject gameObject, float to, float time);
	
	LTDescr moveZ(GameObject gameObject, float to, float time);

	LTDescr moveLocal(GameObject gameObject, Vector3 to, float time);

	LTDescr moveLocal(GameObject gameObject, Vector3[] to, float time);

	LTDescr moveLocalX(GameObject gameObject, float to, float time);
	
	LTDescr moveLocalY(GameObject gameObject, float to, float time);
	
	LTDescr moveLocalZ(GameObject gameObject, float to, float time);

	LTDescr moveLocal(GameObject gameObject, LTBezierPath to, float time);
	
	LTDescr moveLocal(GameObject gameObject, LTSpline to, float time);

	LTDescr move(GameObject gameObject, Transform to, float time);

	LTDescr rotate(GameObject gameObject, Vector3 to, float time);
	
	LTDescr rotate(LTRect ltRect, float to, float time);
	
	LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time);
	
	LTDescr rotateX(GameObject gameObject, float to, float time);
	
	LTDescr rotateY(GameObject gameObject, float to, float time);
	
	LTDescr rotateZ(GameObject gameObject, float to, float time);
	
	/// <summary>
	/// Takes an axis and an amount named add rather than a target orientation.
	/// </summary>
	LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time);
	
	LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time);

	LTDescr scale(GameObject gameObject, Vector3 to, float time);
	
	LTDescr scale(LTRect ltRect, Vector2 to, float time);
	
	LTDescr scaleX(GameObject gameObject, float to, float time);
	
	LTDescr scaleY(GameObject gameObject, float to, float time);
	
	LTDescr scaleZ(GameObject gameObject, float to, float time);

	/// <summary>
	/// These value overloads take explicit from and to values for float, Vector2, Vector3 and
	/// Color, with no callback.
	/// </summary>
	LTDescr value(GameObject gameObject, float from, float to, float time);
	
	LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time);
	
	LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time);
	
	LTDescr value(GameObject gameObject, Color from, Color to, float time);
	
	/// <summary>
	/// The callback forms pass each interpolated value to callOnUpdate.
	/// </summary>
	LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time);
	
	/// <summary>
	/// The callback here takes two floats instead of one.
	/// </summary>
	LTDescr value(GameObject gameObject, Action<float, float> callOnUpdateRatio, float from, float to, float time);
	
	LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time);
	
	LTDescr value(GameObject gameObject, Action<Vector2> callOnUpdate, Vector2 from, Vector2 to, float time);
	
	LTDescr value(GameObject gameObject, Action<Vector3> callOnUpdate, Vector3 from, Vector3 to, float time);
	
	/// <summary>
	/// The callback also gets an object argument next to the float.
	/// </summary>
	LTDescr value(GameObject gameObject, Action<float, object> callOnUpdate, float from, float to, float time);

	/// <summary>
	/// delayedSound takes no time parameter, only a clip, a position and a volume.
	/// </summary>
	LTDescr delayedSound(AudioClip audio, Vector3 pos, float volume);

	LTDescr delayedSound(GameObject gameObject, AudioClip audio, Vector3 pos, float volume);

	/// <summary>
	/// play takes a Sprite array and has no time argument.
	/// </summary>
	LTDescr play(RectTransform rectTransform, Sprite[] sprites);
	
	LTDescr textAlpha(RectTransform rectTransform, float to, float time);
	LTDescr textColor(RectTransform rectTransform, Color to, float time);
	
	/// <summary>
	/// The RectTransform overloads repeat the GameObject names for UI elements. Here rotate takes a
	/// single float instead of a Vector3.
	/// </summary>
	LTDescr move(RectTransform rectTrans, Vector3 to, float time);
	
	LTDescr moveX(RectTransform rectTrans, float to, float time);
	LTDescr moveY(RectTransform rectTrans, float to, float time);
	LTDescr moveZ(RectTransform rectTrans, float to, float time);

	LTDescr rotate(RectTransform rectTrans, float to, float time);
	
	/// <summary>
	/// This amount is named to, while the GameObject rotateAround names it add.
	/// </summary>
	LTDescr rotateAround(RectTransform rectTrans, Vector3 axis, float to, float time);
	
	LTDescr rotateAroundLocal(RectTransform rectTrans, Vector3 axis, float to, float time);
	
	LTDescr scale(RectTransform rectTrans, Vector3 to, float time);
	
	LTDescr alpha(RectTransform rectTrans, float to, float time);
	
	LTDescr color(RectTransform rectTrans, Color to, float time);
}
