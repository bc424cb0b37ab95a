/*
 * Food falls until it reaches the player's MousePosObj, which calls FoodManager.EatFood, or until
 * it drops below y -4.25. In both cases it is removed from FoodManager's list and destroyed, and
 * isStartDestroy stops any further Update work.
 */
using UnityEngine;
using System.Collections;

public class Food : MonoBehaviour {
	private float distance;
	private float speed = 0.3f;
	private GameObject mousePosObj;
	private bool isStartDestroy;
	void Start () {
		mousePosObj = GameObject.FindObjectOfType<Player>().GetMousePosObj ();
		// Eating needs the food within 0.01 units of the MousePosObj.
		distance = 0.01f;
	}
	void Update() {
		if (isStartDestroy)
			return;
		//もしFood(自身)とMousePosObj(相手)の距離がdistanceより小さかったら
		if (Vector2.Distance (transform.position, mousePosObj.transform.position) < distance) {
			GameObject.FindObjectOfType<FoodManager>().EatFood();
			GameObject.FindObjectOfType<FoodManager>().MinusCurrentFood(this.gameObject);
			StartCoroutine(DelayDestroy());

		} else if (this.transform.position.y < -4.25) {
			GameObject.FindObjectOfType<FoodManager>().MinusCurrentFood(this.gameObject);
            isStartDestroy = true;
            Destroy(this.gameObject);

        } else {
			//transform.position(自身Food)のyからspeed * Time.deltaTimeを引く
			this.transform.position = new Vector3 (transform.position.x, transform.position.y - speed * Time.deltaTime, transform.position.z);
		}
	}

	private IEnumerator DelayDestroy() {
		isStartDestroy = true;
		Destroy(this.gameObject);
		yield return null;
	}
}
