using UnityEngine;

public class BgCamera : MonoBehaviour {

	/// <summary>
	/// Destroys its own GameObject as soon as it wakes.
	/// </summary>
	void Awake () {
		Destroy(gameObject);
	}

	/// <summary>
	/// Checks whether the screen has the size of a major iPhone.
	/// </summary>
	/// <returns>True for one of the sizes below</returns>
	/// <remarks>
	/// iPhone5
	/// iPhone6
	/// iPhone6+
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
