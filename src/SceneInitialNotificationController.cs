/*
 * Scene component whose Start and Update are both empty.
 */
using UnityEngine;

public class SceneInitialNotificationController : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}
}
