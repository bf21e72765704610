/*
 * Holds editable control points for a uniform B-spline of a chosen order and returns points on it
 * for t from 0 to 1. Edits only clear _initialized; the padded points and integer knots are
 * rebuilt on the next Evaluate or ToPolyLine. Each point sums control points weighted by Cox–de
 * Boor basis values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class NURBSpline {
	[SerializeField]
	private bool _initialized;
	[SerializeField]
	private Vector3[] _allControlPoints;
	[SerializeField]
	private float[] _knots;
	[SerializeField]
	private List<Vector3> _controlPoints = new List<Vector3>();
	[SerializeField]
	private int _order = 3;

	public NURBSpline() {
	}

	public NURBSpline(IEnumerable<Vector3> points) {
		_controlPoints = new List<Vector3>(points);
	}

	public NURBSpline(params Vector3[] points) {
		_controlPoints = new List<Vector3>(points);
	}

	public int numPoints {
		get {
			return _controlPoints.Count;
		}
	}

	public Vector3[] controlPoints {
		get {
			return _controlPoints.ToArray();
		}
	}

	public int order {
		get {
			return _order;
		}
		set {
			// Orders below 2 are ignored, keeping the current order.
			if(value < 2) {
				return;
			}
			_initialized = false;
			_order = value;
		}
	}

	public bool isValid {
		get {
			return _order <= numPoints;
		}
	}

	public void AppendPoint(Vector3 p) {
		InsertPoint(_controlPoints.Count, p);
	}

	public void InsertPoint(int index, Vector3 p) {
		_controlPoints.Insert(index, p);
		_initialized = false;
	}

	public void EditPoint(int index, Vector3 p) {
		_controlPoints[index] = p;
		_initialized = false;
	}

	/// <summary>
	/// Later indexes shift down after each removal, so each index keeps naming an original point;
	/// the caller's array is changed in place. Example: deleting 1 and 3 removes 1, then 3 becomes
	/// 2.
	/// </summary>
	public void DeletePoints(params int[] indexes) {
		for(int i = 0; i < indexes.Length; i++) {
			int removed = indexes[i];
			_controlPoints.RemoveAt(removed);
			for(int j = 0; j < indexes.Length; j++) {
				if(indexes[j] > removed) {
					indexes[j]--;
				}
			}
		}
		_initialized = false;
	}

	private void Initialize() {
		_initialized = true;
		// The end points appear order-1 times in all, which puts the curve on the first control
		// point at t 0; order 3 with 4 points gives 6 points and knots 0 to 8.
		int padCount = _order - 2;
		_allControlPoints = new Vector3[_controlPoints.Count + padCount * 2];
		for(int i = 0; i < padCount; i++) {
			_allControlPoints[i] = _controlPoints[0];
		}
		for(int i = 0; i < _controlPoints.Count; i++) {
			_allControlPoints[padCount + i] = _controlPoints[i];
		}
		for(int i = 0; i < padCount; i++) {
			_allControlPoints[padCount + _controlPoints.Count + i] = _controlPoints[_controlPoints.Count - 1];
		}
		int numKnots = _order + _allControlPoints.Length;
		_knots = new float[numKnots];
		for(int i = 0; i < numKnots; i++) {
			_knots[i] = i;
		}
	}

	public Vector3 Evaluate(float t) {
		if(!_initialized) {
			Initialize();
		}
		// Order-1 basis spans are half-open, so u on the last knot would give all-zero weights; t
		// is kept just below 1.
		if(t >= 1f) {
			t = 0.999999f;
		}
		float u = (1f - t) * _knots[_order - 1] + t * _knots[_allControlPoints.Length];
		int end = 0;
		// end becomes the index of the first knot above u; only basis start through end-1 can be
		// nonzero there.
		while(_knots[end] <= u) {
			end++;
		}
		int start = end - _order;
		if(end > _allControlPoints.Length) {
			end = _allControlPoints.Length;
		}
		if(start < 0) {
			start = 0;
		}
		Vector3 result = new Vector3();
		for(int i = start; i < end; i++) {
			float basis = N(i, _order, u, _knots);
			result.x += _allControlPoints[i].x * basis;
			result.y += _allControlPoints[i].y * basis;
			result.z += _allControlPoints[i].z * basis;
		}
		return result;
	}

	private float N(int i, int k, float u, float[] knots) {
		if(k == 1) {
			if(knots[i] <= u && u < knots[i + 1]) {
				return 1f;
			}
			return 0f;
		}
		float leftDenom = knots[i + k - 1] - knots[i];
		float leftNum = u - knots[i];
		float left = 0f;
		// Terms with a zero denominator or numerator are skipped, so 0/0 counts as 0.
		if(leftDenom != 0f && leftNum != 0f) {
			left = leftNum * N(i, k - 1, u, knots) / leftDenom;
		}
		float rightDenom = knots[i + k] - knots[i + 1];
		float rightNum = -u + knots[i + k];
		float right = 0f;
		if(rightDenom != 0f && rightNum != 0f) {
			right = rightNum * N(i + 1, k - 1, u, knots) / rightDenom;
		}
		return left + right;
	}

	public Vector3[] ToPolyLine(int samples) {
		if(!_initialized) {
			Initialize();
		}
		// samples per original segment plus one: 5 points and 4 samples give 17 points.
		int count = samples * (numPoints - 1) + 1;
		Vector3[] points = new Vector3[count];
		for(int i = 0; i < count; i++) {
			float t = (float)i / (float)(count - 1);
			points[i] = Evaluate(t);
		}
		return points;
	}
}
