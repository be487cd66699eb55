using UnityEngine;

public class GaiaStartContoroller : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Requested on every frame until the InitialCheck scene replaces this one.
        Application.LoadLevel("InitialCheck");
	}
}
