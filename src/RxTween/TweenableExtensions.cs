/*
 * Turns Unity object state into tweenable values, and tweenable values into tweens. Most methods
 * pass a getter lambda and a setter lambda to Tweenable.Create, then pass the result through UniRx
 * AddTo so that its disposal follows the owning component or GameObject. A tween is built from a
 * tweenable plus either a curve function of t or a lerp function over start and end values.
 * Reflection-based helpers reach any public field or property by name, and X/Y/Z pick out one axis
 * of a vector tweenable by reading and writing the whole vector. ParabolicCurve supplies an
 * arc-shaped Vector3 curve for ToTween.
 */
using System;
using System.Reflection;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace RxTween {

public static class TweenableExtensions {
	// lerp
	public static Tween<T> ToTween<T> (this ITweenable<T> tweenable, ICurve<T> curve)
	{ 
		// Evaluate becomes a delegate bound to this curve instance, so each call reads the curve's
		// fields at that moment. Changing a ParabolicCurve's From, To or Height after this call
		// changes what the delegate returns.
		return new Tween<T> (tweenable, curve.Evaluate);
	}

	// float
	public static LerpTween<float> ToLerpTween (this IReadableTweenable<float> tweenable)
	{
		// Linear interpolation without clamping: from 2 to 6 at t 0.25 gives 2 + 4 * 0.25 = 3,
		// while t 1.5 gives 8, past the end value. The four ToLerpTween overloads differ only in
		// type, because each type has its own +, - and scalar * operators.
		return new LerpTween<float> (tweenable, (from, to, t) => from + (to - from) * t);
	}

	// Vector2
	public static LerpTween<Vector2> ToLerpTween (this IReadableTweenable<Vector2> tweenable)
	{
		return new LerpTween<Vector2> (tweenable, (from, to, t) => from + (to - from) * t);
	}

	// Vector3
	public static LerpTween<Vector3> ToLerpTween (this IReadableTweenable<Vector3> tweenable)
	{
		return new LerpTween<Vector3> (tweenable, (from, to, t) => from + (to - from) * t);
	}

	// Color
	public static LerpTween<Color> ToLerpTween (this IReadableTweenable<Color> tweenable)
	{
		// Color arithmetic works per channel with alpha included, so a lerp between two colors
		// also moves between their alpha values.
		return new LerpTween<Color> (tweenable, (from, to, t) => from + (to - from) * t);
	}

	// Camera
	public static IReadableTweenable<float> TweenableFieldOfView (this Camera camera)
	{
		// The getter reads the camera on each call, so it returns the current value even if other
		// code has changed it. AddTo ties the tweenable's disposal to the camera's GameObject.
		return Tweenable.Create<float> (() => camera.fieldOfView, x => camera.fieldOfView = x).AddTo (camera);
	}

	public static IReadableTweenable<float> TweenableOrthographicSize (this Camera camera)
	{
		// Orthographic size only affects the view when the camera is orthographic, and field of
		// view only when it is perspective. Both setters write in either mode.
		return Tweenable.Create<float> (() => camera.orthographicSize, x => camera.orthographicSize = x).AddTo (camera);
	}

	// RectTransform
	public static IReadableTweenable<Vector2> TweenableAnchoredPosition (this RectTransform rectTransform)
	{
		// Whole-vector variant: x and y are read and written together.
		return Tweenable.Create<Vector2> (
			() => rectTransform.anchoredPosition,
			value => rectTransform.anchoredPosition = value).AddTo (rectTransform);
	}

	public static IReadableTweenable<float> TweenableAnchoredPositionX (this RectTransform rectTransform)
	{
		return Tweenable.Create<float> (
			() => rectTransform.anchoredPosition.x,
			value => {
				// Vector2 is a struct and the property returns a copy, so the axis is changed on a
				// local copy and the whole vector is assigned back. The other axis keeps the value
				// it has at the moment of the write, not the value it had when the tweenable was
				// created.
				Vector2 newValue = rectTransform.anchoredPosition;
				newValue.x = value;
				rectTransform.anchoredPosition = newValue;
			}).AddTo (rectTransform);
	}

	public static IReadableTweenable<float> TweenableAnchoredPositionY (this RectTransform rectTransform)
	{
		return Tweenable.Create<float> (
			() => rectTransform.anchoredPosition.y,
			value => {
				Vector2 newValue = rectTransform.anchoredPosition;
				newValue.y = value;
				rectTransform.anchoredPosition = newValue;
			}).AddTo (rectTransform);
	}

	public static IReadableTweenable<Vector3> TweenableAnchoredPosition3D (this RectTransform rectTransform)
	{
		return Tweenable.Create<Vector3> (
			() => rectTransform.anchoredPosition3D,
			value => rectTransform.anchoredPosition3D = value).AddTo (rectTransform);
	}

	/// <summary>
	/// Same copy, modify and assign pattern as the 2D axes; the other two components are taken as
	/// read at write time.
	/// </summary>
	public static IReadableTweenable<float> TweenableAnchoredPosition3DX (this RectTransform rectTransform)
	{
		return Tweenable.Create<float> (
			() => rectTransform.anchoredPosition3D.x,
			value => {
				Vector3 newValue = rectTransform.anchoredPosition3D;
				newValue.x = value;
				rectTransform.anchoredPosition3D = newValue;
			}).AddTo (rectTransform);
	}

	public static IReadableTweenable<float> TweenableAnchoredPosition3DY (this RectTransform rectTransform)
	{
		return Tweenable.Create<float> (
			() => rectTransform.anchoredPosition3D.y,
			value => {
				Vector3 newValue = rectTransform.anchoredPosition3D;
				newValue.y = value;
				rectTransform.anchoredPosition3D = newValue;
			}).AddTo (rectTransform);
	}

	public static IReadableTweenable<float> TweenableAnchoredPosition3DZ (this RectTransform rectTransform)
	{
		return Tweenable.Create<float> (
			() => rectTransform.anchoredPosition3D.z,
			value => {
				Vector3 newValue = rectTransform.anchoredPosition3D;
				newValue.z = value;
				rectTransform.anchoredPosition3D = newValue;
			}).AddTo (rectTransform);
	}

	/// <summary>
	/// sizeDelta is the size relative to the anchors, so with stretched anchors it is not the
	/// visible size of the rect.
	/// </summary>
	public static IReadableTweenable<Vector2> TweenableSizeDelta (this RectTransform rectTransform)
	{
		return Tweenable.Create<Vector2> (
			() => rectTransform.sizeDelta,
			value => rectTransform.sizeDelta = value).AddTo (rectTransform);
	}

	public static IReadableTweenable<float> TweenableSizeDeltaX (this RectTransform rectTransform)
	{
		return Tweenable.Create<float> (
			() => rectTransform.sizeDelta.x,
			value => {
				Vector2 newValue = rectTransform.sizeDelta;
				newValue.x = value;
				rectTransform.sizeDelta = newValue;
			}).AddTo (rectTransform);
	}

	public static IReadableTweenable<float> TweenableSizeDeltaY (this RectTransform rectTransform)
	{
		return Tweenable.Create<float> (
			() => rectTransform.sizeDelta.y,
			value => {
				Vector2 newValue = rectTransform.sizeDelta;
				newValue.y = value;
				rectTransform.sizeDelta = newValue;
			}).AddTo (rectTransform);
	}

	// SpriteRenderer
	public static IReadableTweenable<Color> TweenableColor (this SpriteRenderer spriteRenderer)
	{
		// Writing color replaces all four channels, alpha included.
		return Tweenable.Create<Color> (() => spriteRenderer.color, x => spriteRenderer.color = x).AddTo (spriteRenderer);
	}

	public static IReadableTweenable<float> TweenableAlpha (this SpriteRenderer spriteRenderer)
	{
		return Tweenable.Create<float> (
			() => spriteRenderer.color.a,
			x => {
				// Red, green and blue are kept as read at write time and only alpha is replaced. A
				// color tween on the same renderer still overwrites alpha whenever its setter
				// runs.
				Color color = spriteRenderer.color;
				color.a = x;
				spriteRenderer.color = color;
			}).AddTo (spriteRenderer);
	}
	
	// Transform
	public static IReadableTweenable<Vector3> TweenableLocalPosition (this Transform transform)
	{
		// Local position is relative to the parent transform; TweenablePosition below works in
		// world space.
		return Tweenable.Create<Vector3> (() => transform.localPosition, value => transform.localPosition = value).AddTo (transform);
	}

	public static IReadableTweenable<float> TweenableLocalPositionX (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.localPosition.x,
			value => {
				Vector3 newValue = transform.localPosition;
				newValue.x = value;
				transform.localPosition = newValue;
			}).AddTo (transform);
	}

	public static IReadableTweenable<float> TweenableLocalPositionY (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.localPosition.y,
			value => {
				Vector3 newValue = transform.localPosition;
				newValue.y = value;
				transform.localPosition = newValue;
			}).AddTo (transform);
	}

	public static IReadableTweenable<float> TweenableLocalPositionZ (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.localPosition.z,
			value => {
				Vector3 newValue = transform.localPosition;
				newValue.z = value;
				transform.localPosition = newValue;
			}).AddTo (transform);
	}

	public static IReadableTweenable<Vector3> TweenablePosition (this Transform transform)
	{
		return Tweenable.Create<Vector3> (() => transform.position, value => transform.position = value).AddTo (transform);
	}

	public static IReadableTweenable<float> TweenablePositionX (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.position.x,
			value => {
				// The other two axes are read in world space at write time, so a moving parent can
				// change them between writes.
				Vector3 newValue = transform.position;
				newValue.x = value;
				transform.position = newValue;
			}).AddTo (transform);
	}

	public static IReadableTweenable<float> TweenablePositionY (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.position.y,
			value => {
				Vector3 newValue = transform.position;
				newValue.y = value;
				transform.position = newValue;
			}).AddTo (transform);
	}

	public static IReadableTweenable<float> TweenablePositionZ (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.position.z,
			value => {
				Vector3 newValue = transform.position;
				newValue.z = value;
				transform.position = newValue;
			}).AddTo (transform);
	}

	public static IReadableTweenable<Quaternion> TweenableLocalRotation (this Transform transform)
	{
		// In this class only ToTween applies to a Quaternion tweenable; there is no Quaternion
		// overload of ToLerpTween here.
		return Tweenable.Create<Quaternion> (() => transform.localRotation, value => transform.localRotation = value).AddTo (transform);
	}

	public static IReadableTweenable<Vector3> TweenableLocalRotationEuler (this Transform transform)
	{
		// Values go back through Quaternion.Euler. eulerAngles reports angles in the range 0 to
		// 360, so a value written as -30 reads back as 330.
		return Tweenable.Create<Vector3> (() => transform.localRotation.eulerAngles, value => transform.localRotation = Quaternion.Euler (value)).AddTo (transform);
	}

	public static IReadableTweenable<float> TweenableLocalRotationEulerX (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.localRotation.eulerAngles.x,
			value => {
				// y and z come from eulerAngles, which reports one of several equivalent angle
				// triples, so they may not match the numbers last written.
				Vector3 newValue = transform.localRotation.eulerAngles;
				newValue.x = value;
				transform.localRotation = Quaternion.Euler (newValue);
			}).AddTo (transform);
	}

	public static IReadableTweenable<float> TweenableLocalRotationEulerY (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.localRotation.eulerAngles.y,
			value => {
				Vector3 newValue = transform.localRotation.eulerAngles;
				newValue.y = value;
				transform.localRotation = Quaternion.Euler (newValue);
			}).AddTo (transform);
	}

	public static IReadableTweenable<float> TweenableLocalRotationEulerZ (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.localRotation.eulerAngles.z,
			value => {
				Vector3 newValue = transform.localRotation.eulerAngles;
				newValue.z = value;
				transform.localRotation = Quaternion.Euler (newValue);
			}).AddTo (transform);
	}

	public static IReadableTweenable<Quaternion> TweenableRotation (this Transform transform)
	{
		// World-space rotation; the setter and getter go through the parent chain, unlike
		// localRotation.
		return Tweenable.Create<Quaternion> (() => transform.rotation, value => transform.rotation = value).AddTo (transform);
	}

	public static IReadableTweenable<Vector3> TweenableRotationEuler (this Transform transform)
	{
		return Tweenable.Create<Vector3> (() => transform.rotation.eulerAngles, value => transform.rotation = Quaternion.Euler (value)).AddTo (transform);
	}

	public static IReadableTweenable<float> TweenableRotationEulerX (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.rotation.eulerAngles.x,
			value => {
				// Same read, replace and convert pattern as the local Euler axes, applied to world
				// rotation.
				Vector3 newValue = transform.rotation.eulerAngles;
				newValue.x = value;
				transform.rotation = Quaternion.Euler (newValue);
			}).AddTo (transform);
	}

	public static IReadableTweenable<float> TweenableRotationEulerY (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.rotation.eulerAngles.y,
			value => {
				Vector3 newValue = transform.rotation.eulerAngles;
				newValue.y = value;
				transform.rotation = Quaternion.Euler (newValue);
			}).AddTo (transform);
	}

	public static IReadableTweenable<float> TweenableRotationEulerZ (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.rotation.eulerAngles.z,
			value => {
				Vector3 newValue = transform.rotation.eulerAngles;
				newValue.z = value;
				transform.rotation = Quaternion.Euler (newValue);
			}).AddTo (transform);
	}

	public static IReadableTweenable<Vector3> TweenableLocalScale (this Transform transform)
	{
		return Tweenable.Create<Vector3> (() => transform.localScale, value => transform.localScale = value).AddTo (transform);
	}
	
	public static IReadableTweenable<float> TweenableLocalScaleX (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.localScale.x,
			value => {
				// Copy, modify and assign on localScale, so the other two axes stay as read at
				// write time.
				Vector3 newValue = transform.localScale;
				newValue.x = value;
				transform.localScale = newValue;
			}).AddTo (transform);
	}
	
	public static IReadableTweenable<float> TweenableLocalScaleY (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.localScale.y,
			value => {
				Vector3 newValue = transform.localScale;
				newValue.y = value;
				transform.localScale = newValue;
			}).AddTo (transform);
	}
	
	public static IReadableTweenable<float> TweenableLocalScaleZ (this Transform transform)
	{
		return Tweenable.Create<float> (
			() => transform.localScale.z,
			value => {
				Vector3 newValue = transform.localScale;
				newValue.z = value;
				transform.localScale = newValue;
			}).AddTo (transform);
	}


	// UI.Graphic
	public static IReadableTweenable<Color> TweenableColor (this Graphic graphic)
	{
		// Same color wrapper as the SpriteRenderer overload, applied to any UI Graphic.
		return Tweenable.Create<UnityEngine.Color> (() => graphic.color, x => graphic.color = x).AddTo (graphic);
	}

	public static IReadableTweenable<float> TweenableAlpha (this Graphic graphic)
	{
		return Tweenable.Create<float> (
			() => graphic.color.a,
			x => {
				// Replaces alpha only. The red, green and blue channels are taken from the graphic
				// at write time.
				Color color = graphic.color;
				color.a = x;
				graphic.color = color;
			}).AddTo (graphic);
	}

	/// <summary>
	/// Takes a plain function of t for curves that are not wrapped in ICurve, and builds the Tween
	/// the same way as the ICurve overload.
	/// </summary>
	public static Tween<T> ToTween <T> (this ITweenable<T> tweenable, Func <float, T> curve)
	{ 
		return new Tween<T> (tweenable, curve);
	}

	public static IReadableTweenable<T> TweenableField<T> (this object obj, string fieldName)
	{
		// The argument checks run when the tweenable is created, so a null argument fails here
		// rather than later inside a tween's getter or setter.
		if (obj == null) {
			throw new ArgumentNullException ("obj");
		}
		if (fieldName == null) {
			throw new ArgumentNullException ("fieldName");
		}
		// GetField with only a name searches public fields, both instance and static. The lookup
		// happens once; if no field matches, info is null and the error appears only on the first
		// read or write.
		FieldInfo info = obj.GetType().GetField (fieldName);
		// The getter unboxes with (T), so T must match the field's type exactly; a float field
		// read as double throws InvalidCastException. No AddTo is applied, so the caller controls
		// the lifetime.
		return Tweenable.Create<T> (
			() => (T)info.GetValue (obj),
			x => info.SetValue (obj, x));
	}

	public static IReadableTweenable<T> TweenableProperty<T> (this object obj, string propertyName)
	{
		if (obj == null) {
			throw new ArgumentNullException ("obj");
		}
		if (propertyName == null) {
			throw new ArgumentNullException ("propertyName");
		}
		// Same one-time public lookup as TweenableField. The null index argument reads and writes
		// the property as non-indexed.
		PropertyInfo info = obj.GetType().GetProperty (propertyName);
		return Tweenable.Create<T> (
			() => (T)info.GetValue (obj, null),
			x => info.SetValue (obj, x, null));
	}

	public static IReadableTweenable<T> TweenableGameObjectField<T> (this GameObject gameObject, string fieldName)
	{
		// Reflection runs over the GameObject's own type, and disposal is tied to that GameObject.
		return TweenableField<T> (gameObject, fieldName).AddTo (gameObject);
	}

	public static IReadableTweenable<T> TweenableGameObjectField<T> (this Component component, string fieldName)
	{
		// Reflection runs over the component's type, but disposal is tied to the component's
		// GameObject, not to the component itself.
		return TweenableField<T> (component, fieldName).AddTo (component.gameObject);
	}

	public static IReadableTweenable<T> TweenableGameObjectProperty<T> (this GameObject gameObject, string propertyName)
	{
		return TweenableProperty<T> (gameObject, propertyName).AddTo (gameObject);
	}

	public static IReadableTweenable<T> TweenableGameObjectProperty<T> (this Component component, string propertyName)
	{
		return TweenableProperty<T> (component, propertyName).AddTo (component.gameObject);
	}

	// some vector field can access as .x/.y/.z
	public static IReadableTweenable<float> X(this IReadableTweenable<Vector2> tweenable)
	{
		// Each write reads the parent's whole vector, replaces one axis and assigns the vector
		// back through the parent's Value, so the parent's setter does the actual write. The
		// returned tweenable gets no AddTo of its own.
		return Tweenable.Create<float>(() => tweenable.Value.x, 
			(value) => { var v = tweenable.Value; v.x = value; tweenable.Value = v; });
	}
	
	public static IReadableTweenable<float> Y(this IReadableTweenable<Vector2> tweenable)
	{
		return Tweenable.Create<float>(() => tweenable.Value.y, 
			(value) => { var v = tweenable.Value; v.y = value; tweenable.Value = v; });
	}
	
	/// <summary>
	/// Vector3 versions of the same projection; z is added below.
	/// </summary>
	public static IReadableTweenable<float> X(this IReadableTweenable<Vector3> tweenable)
	{
		return Tweenable.Create<float>(() => tweenable.Value.x, 
			(value) => { var v = tweenable.Value; v.x = value; tweenable.Value = v; });
	}
	
	public static IReadableTweenable<float> Y(this IReadableTweenable<Vector3> tweenable)
	{
		return Tweenable.Create<float>(() => tweenable.Value.y, 
			(value) => { var v = tweenable.Value; v.y = value; tweenable.Value = v; });
	}
	
	public static IReadableTweenable<float> Z(this IReadableTweenable<Vector3> tweenable)
	{
		return Tweenable.Create<float>(() => tweenable.Value.z, 
			(value) => { var v = tweenable.Value; v.z = value; tweenable.Value = v; });
	}
}

/// <summary>
/// Moves in a straight line from From to To, plus Height scaled by an arch that is zero at both
/// ends and at its full value in the middle. The parameterless constructor leaves all three at
/// zero, so Evaluate returns the zero vector until they are set.
/// </summary>
public class ParabolicCurve : ICurve<Vector3> 
{
	Vector3 from;
	Vector3 to;
	Vector3 height;

	public ParabolicCurve () {}

	public ParabolicCurve (Vector3 from, Vector3 to, Vector3 height)
	{
		this.from = from;
		this.to = to;
		this.height = height;
	}

	public Vector3 From { 
		get { return from; } 
		set { from = value; } 
	}

	public Vector3 To { 
		get { return to; } 
		set { to = value; } 
	}

	public Vector3 Height { 
		get { return height; } 
		set { height = value; } 
	}

	public Vector3 Evaluate (float t)
	{
		// Maps t from the range 0 to 1 onto -1 to 1, so squaring gives a bump that is symmetric
		// about t 0.5.
		float parabola = t * 2.0f - 1.0f;

		// At t 0 the parabola value is -1, the arch is 0 and the result is from; at t 1 it is to.
		// At t 0.5 the arch is 1, giving the midpoint plus the full height, and at t 0.25 the
		// parabola value is -0.5 and the arch is 0.75. Outside 0 to 1 the arch goes negative: t
		// 1.5 gives a parabola value of 2 and an arch of -3.
		return from + (to - from) * t + height * (1.0f - parabola * parabola);
	}
}
}
