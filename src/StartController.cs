/*
 * When the level root is mirrored on x, flips the background clone to match. The gizmo draws a
 * 500-unit line along +x.
 */
using UnityEngine;

public class StartController : MonoBehaviour {
	
	void Start ()
	{
		if(transform.root.localScale.x < 0)
		{
			GameObject bg = GameObject.Find("BG(Clone)");
			if(bg)
				bg.transform.localScale = new Vector3(-1, 1, 1);
		}
	}
	
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		
		Gizmos.DrawLine(transform.position, transform.position + new Vector3(500, 0, 0) );
	}
}
