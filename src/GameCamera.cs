/*
 * Slides the main camera's view sideways by tweening an off-center perspective projection. Start
 * records the frustum edges at the near plane as a Rect, ShiftLeft, ShiftRight and Center pick an
 * edited copy of that baseline, and TweenProjection moves from the current frustum to the target,
 * rebuilding the matrix each step. The edge readers and PerspectiveOffCenter must stay exact
 * inverses for this round trip to hold.
 */
using FullInspector;
using UnityEngine;

public class GameCamera : BaseBehavior {

	[SerializeField]
	private AnimationCurve curve;

	[SerializeField]
	private float duration;

	[SerializeField]
	private float offset;

	private Rect baseProjection;

	private Camera c {
		get{
			return Camera.main;
		}
	}

	void Start () {
		this.baseProjection = GetProjection(c.projectionMatrix, c.nearClipPlane);
	}

	[ContextMenu("Recenter")]
	public void Center () {
		TweenProjection(baseProjection);
	}

	[ContextMenu("Shift Right")]
	public void ShiftRight() {
		// Moves only the left edge by offset and grows the width by the same amount, so the
		// right edge stays put.
		TweenProjection(new Rect(baseProjection.xMin - this.offset,
												baseProjection.yMin,
												baseProjection.width + this.offset,
												baseProjection.height));
	}

	private void TweenProjection(Rect to) {
		// Starts from the live matrix, so a shift begun mid-tween continues from the current view
		// instead of jumping back.
		Rect from = GetProjection(c.projectionMatrix, c.nearClipPlane);
		Utils.For(this, duration, (float x) =>
		{
			float f = curve.Evaluate(x);
			// Each edge value is lerped by the curve output f: f = 0 keeps from, f = 1 reaches to.
			Rect n = new Rect((to.xMin-from.xMin)*f+from.xMin,
												(to.yMin-from.yMin)*f+from.yMin,
												(to.width-from.width)*f+from.width,
												(to.height-from.height)*f+from.height);
			SetProjectionMatrix(n);
		});
	}

	[ContextMenu("Shift Left")]
	public void ShiftLeft() {
		// The left edge moves in by offset and the width shrinks by the same amount, so the right
		// edge stays fixed.
		TweenProjection(new Rect(baseProjection.xMin + this.offset,
												baseProjection.yMin,
												baseProjection.width - this.offset,
												baseProjection.height));
	}

	public void SetProjectionMatrix(Rect r) {
	    var cam = Camera.main;
	    	// yMax is passed as bottom and yMin as top, matching GetProjection's Rect.
	    	var m = PerspectiveOffCenter(r.xMin, r.xMax, r.yMax, r.yMin, cam.nearClipPlane, cam.farClipPlane);
	        cam.projectionMatrix = m;
	}

	private static Rect GetProjection(Matrix4x4 m, float near) {
		float left = GetLeft(m, near);
		float right = GetRight(m, near);
		float bottom = GetBottom(m, near);
		float top = GetTop(m, near);

		// y holds top and height is bottom minus top, which is negative for a normal frustum;
		// SetProjectionMatrix relies on this layout.
		return new Rect(left, top, right-left, bottom-top);
	}

	private static float GetLeft(Matrix4x4 m, float near) {
		float a = m[0,0];
		float C = m[0,2];
		// Inverts m00 = 2n/(r-l) and m02 = (r+l)/(r-l): with n = 1, l = -1 and r = 1, a is 1 and C
		// is 0, giving -1.
		return near*(C-1)/a;
	}
	private static float GetRight(Matrix4x4 m, float near) {
		float a = m[0,0];
		float C = m[0,2];
		return near*(C+1)/a;
	}
	private static float GetBottom(Matrix4x4 m, float near) {
		float c = m[1,1];
		float D = m[1,2];
		return near*(D-1)/c;
	}

	private static float GetTop(Matrix4x4 m, float near) {
		float c = m[1,1];
		float D = m[1,2];
		return near*(D+1)/c;
	}

	public static Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far) {
	    var x = 2.0F * near / (right - left);
	    var y = 2.0F * near / (top - bottom);
	    var a = (right + left) / (right - left);
	    var b = (top + bottom) / (top - bottom);
	    var c = -(far + near) / (far - near);
	    var d = -(2.0F * far * near) / (far - near);
	    // The -1 copies -z into w, which gives the perspective divide.
	    var e = -1.0F;
	    var m = new Matrix4x4();
	    m[0, 0] = x;
	    m[0, 1] = 0;
	    m[0, 2] = a;
	    m[0, 3] = 0;
	    m[1, 0] = 0;
	    m[1, 1] = y;
	    m[1, 2] = b;
	    m[1, 3] = 0;
	    m[2, 0] = 0;
	    m[2, 1] = 0;
	    m[2, 2] = c;
	    m[2, 3] = d;
	    m[3, 0] = 0;
	    m[3, 1] = 0;
	    m[3, 2] = e;
	    m[3, 3] = 0;
	    return m;
	}
}
