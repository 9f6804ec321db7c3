// Stand-in for the spline component on a level's "CameraSpline" object; the scripts only look it up.
using UnityEngine;

public class Spline : MonoBehaviour { }
