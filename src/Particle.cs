using UnityEngine;

public class Particle : MonoBehaviour {

	ParticleSystem particleSystem;
	
	// Use this for initialization
	void Start () {
		particleSystem	= gameObject.GetComponent<ParticleSystem>();
	}

	// Update is called once per frame
	 void Update () {
		// Destroys the object once the system and its child systems have finished.
		if( !particleSystem.IsAlive() ){
			Destroy(gameObject);
		}
	}
}
