using UnityEngine;

public class BgCamera : MonoBehaviour {

	/// <summary>
	/// Destroys its own GameObject as soon as it wakes.
	/// </summary>
	void Awake () {
		Destroy(gameObject);
	}

	/// <summary>
	/// Check the is major i phone device.
	/// </summary>
	/// <returns>The declared device resolution</returns>
	/// <remarks>
	/// OPhone5
	/// OPhone6
	/// OPhone6+
	/// </remarks>
	private bool IsMajorIPhoneDevice()
	{
		if(Screen.width == 640 && Screen.height == 1136)
		{
			return true;
		}
		if(Screen.width == 750 && Screen.height == 1334)
		{
			return true;
		}
		if(Screen.width == 1080 && Screen.height == 1920)
		{
			return true;
		}

		return false;
	}
}
