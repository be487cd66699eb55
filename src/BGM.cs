/*
 * MonoBehaviour requiring an AudioSource, exposing a static Instance read from a private field.
 */
using UnityEngine;


[RequireComponent (typeof (AudioSource))]
public class BGM : MonoBehaviour {

  	private static BGM instance = null;
 	public static BGM Instance
 	{
	 	 get
	  	{
		   	 return instance;
	  	}

 	}

  	void Awake () 
  	{

	}
	
}
