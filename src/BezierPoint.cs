/*
 * Holds a mutable pair of vectors, an anchor point and its control point, both at the origin
 * unless the constructor or setters change them.
 */
using UnityEngine;

public class BezierPoint {
	 
	private Vector3 _point = Vector3.zero;
	private Vector3 _controlPoint = Vector3.zero;
	
	public BezierPoint () {
	
	}
	
	public BezierPoint (Vector3 p, Vector3 c) {
		_point = p;
		_controlPoint = c;
	}
	
	public Vector3 Point {
		get {
			return _point;
		} set {
			_point = value;
		}
	}
	
	public Vector3 ControlPoint {
		get {
			return _controlPoint;
		} set {
			_controlPoint = value;
		}
	}
}
