/*
 * Passes trigger entries on to the Collectable on the parent object, and makes the
 * CollectablesTrigger layer collide only with the Hero and Hero2 layers.
 */
using UnityEngine;

public class CollectablesTrigger : MonoBehaviour {

	private Collectable ParentCollectable;

	// Use this for initialization
	void Awake() {

		ParentCollectable = transform.parent.gameObject.GetComponent<Collectable>();

		//ignore all layers for the collectables trigger
		for(int i = 0; i <= 31; i++){
			Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("CollectablesTrigger"), i);
		}
		// Must come after the loop, which also turns off the two hero layers; this is a global
		// Physics2D setting, not a per-object one.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("CollectablesTrigger"), LayerMask.NameToLayer("Hero"), false);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("CollectablesTrigger"), LayerMask.NameToLayer("Hero2"), false);
	}

	void OnTriggerEnter2D(Collider2D other) {
		ParentCollectable.GetCollected(other);
	}
}
