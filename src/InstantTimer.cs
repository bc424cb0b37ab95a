/*
 * Runs a callback once after a delay through a lazily created singleton component whose GameObject
 * survives scene loads, so pending waits are not cut off; each Wait runs its own coroutine.
 */
using UnityEngine;
using System.Collections;

public class InstantTimer : MonoBehaviour {

	private static InstantTimer	_instance;

	public static InstantTimer Instance {
		get {
			if( _instance == null ) {
				_instance	= new GameObject ("InstantTimer").AddComponent<InstantTimer>();
				DontDestroyOnLoad(_instance.gameObject);
			}			
			return _instance;
		}
	}
	
	public void Wait(float sec, System.Action callback){
		StartCoroutine( Delay(sec, callback) );
	}
	
	
	IEnumerator Delay(float sec, System.Action callback){
        yield return new WaitForSeconds(sec);//待ち時間
		callback();
	}
}
