/*
 * Releases a set of kinematic bodies when a Player-tagged collider first enters the trigger: each
 * becomes non-kinematic and gets a small push. In the editor, it draws the trigger box and lines
 * to each body.
 */
using UnityEngine;

public class RigidbodyMoveOnTrigger : MonoBehaviour {
	
	public Rigidbody[] _ObjectsToEnable;
	
	public Vector3 _ForceToAdd = new Vector3(0,-0.1f,0);
	
	private bool _HasTriggered;
	
	void OnTriggerEnter (Collider other)
	{
		// One-shot latch, so later entries, even by the player, do nothing.
		if(_HasTriggered)
			return;
		
		if(other.tag == "Player")
		{
			_HasTriggered = true;
			foreach(Rigidbody body in _ObjectsToEnable)
			{
				body.isKinematic = false;
				body.AddForce(_ForceToAdd);
				Debug.Log("RigidbodyMoveOnTrigger " + body.name + " with force " + _ForceToAdd);
			}
		}
	}
	
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
        BoxCollider box = GetComponent<BoxCollider>();

        Gizmos.DrawWireCube (transform.position + box.center, box.size);
		
		if(_ObjectsToEnable.Length > 0)
		{
			foreach(Rigidbody body in _ObjectsToEnable)
			{
				Gizmos.DrawLine(transform.position, body.transform.position);
			}
		}
	}
}
