using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour {
	public float _Duration = 0.5f;

	public void DoShake(float amount)
	{
		StopAllCoroutines();
		StartCoroutine(Shake(amount));
	}

	// Runs on unscaled time, since time is slowed down after a crash.
	IEnumerator Shake(float amount)
	{
		Vector3 start = transform.position;
		for (float t = _Duration; t > 0; t -= Time.unscaledDeltaTime)
		{
			transform.position = start + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
			yield return null;
		}
		transform.position = start;
	}
}
