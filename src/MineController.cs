/*
 * Pushes anything with a Rigidbody that enters the trigger upward, spawns the Explosion prefab one
 * unit above the mine, then removes the mine.
 */
using UnityEngine;
using DG.Tweening;

public class MineController : MonoBehaviour {
	
	public GameObject _Explosion;
	public float _Force = 5000;
	
	void OnEnable ()
	{
	    _Explosion = Resources.Load("Explosion") as GameObject;
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(other.GetComponent<Rigidbody>() == null)
		    return;

        other.GetComponent<Rigidbody>().AddForce(Vector3.up * _Force);

        GameObject explosion = Instantiate(_Explosion, transform.position + Vector3.up, Quaternion.identity);
        // Parenting to the hit object's root makes the explosion move with it.
        explosion.transform.parent = other.transform.root;
        Destroy(gameObject);
	}

}
