/*
 * Captures the screen to PNG files under fixed names and passes their paths to callbacks, through
 * a lazily created singleton kept across scene loads; Take saves the whole screen, and TakeRect
 * reads and encodes a region itself.
 */
using UnityEngine;
using System.Collections;
using System.IO;


public class ScreenShot : MonoBehaviour {
	private static ScreenShot	_instance;
	private string				fileNameNormal	= "screenShotNormal.png";
	private string				fileNameRect	= "screenShotRect.png";
	
	public static ScreenShot Instance {
		get {
			if( _instance == null ) {
				_instance	= new GameObject ("ScreenShot").AddComponent<ScreenShot>();
				DontDestroyOnLoad(_instance.gameObject);
			}

			return _instance;
		}
	}
	
	public void Take(System.Action<string> callback){
		StartCoroutine( _takePicture (delegate (string path) {
			callback(path);
		})
		);
	}
	
	IEnumerator _takePicture(System.Action<string> callback){
		Application.CaptureScreenshot (fileNameNormal);
		
		// The wait is fixed, and the path is handed over without checking that the file exists.
		yield return new WaitForSeconds(0.5f);
		
		callback( _getNormalScreenShotPath() );
	}

	public void TakeRect(Rect rect, System.Action<string> callback){
		StartCoroutine( _takeRect (rect, delegate (string path) {
			Debug.Log ("path:" + path);
			callback(path);
		})
		);
	}
	
	IEnumerator _takeRect(Rect rect, System.Action<string> callback){
		// ReadPixels must run after the frame is rendered, which is why this waits for the frame's
		// end.
		yield return new WaitForEndOfFrame ();
		
		// Sizes are truncated to int, so a rect 100.6 wide gives 100 pixels.
		Texture2D tex	= new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false); 
		tex.ReadPixels(rect, 0, 0); 
		tex.Apply();
		
		byte[] pngData = tex.EncodeToPNG ();
		Destroy (tex);
		
		string screenShotPath	= _getRectScreenShotPath ();
		
		File.Delete(screenShotPath);
		
		while(true){
			if( !File.Exists (screenShotPath) ){
				break;
			}
			yield return null;
		}                       
		
		File.WriteAllBytes (screenShotPath, pngData);
		
		float timer	= 0;
		// Polls each frame for the written file; once more than 0.5 s of summed frame time passes,
		// the callback gets null.
		while(true){
			if( File.Exists (screenShotPath) ){
				callback( screenShotPath );
				break;
			}
			timer += Time.deltaTime;
			
			if( timer > 0.5f ){
				callback( null );
				break;
			}
			
			yield return null;
		}
	}
	
	string _getNormalScreenShotPath(){
		return Application.persistentDataPath + "/" + fileNameNormal;
	}
	
	string _getRectScreenShotPath(){
		return Application.persistentDataPath + "/" + fileNameRect;
	}
}
