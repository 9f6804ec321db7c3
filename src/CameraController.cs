using UnityEngine;

public class CameraController : MonoBehaviour {
	public static CameraController Instance;

	public Transform target;
	public Spline _CameraSpline;
	public Vector3 _Offset = new Vector3(0, 2, -10);

	void Awake()
	{
		Instance = this;
	}

	public void ResetCamera(Transform t)
	{
		target = t;
		transform.position = t.position + _Offset;
	}

	void LateUpdate()
	{
		// The camera stays where it is while it has no target, as after a crash.
		if (target)
		{
			transform.position = target.position + _Offset;
		}
	}
}
