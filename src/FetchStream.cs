/*
 * Sends one GET request to url and checks it at the end of every frame; the loop exits only once
 * the request records an exception, which it logs.
 */
using UnityEngine;
using System.Collections;

public class FetchStream : MonoBehaviour {
	public string url = "http://streamserver.example:1337/";
	
	IEnumerator Start () 
	{
		HTTP.Request r = new HTTP.Request("GET",url);
		r.Send ();
		
		while(true){
			if(r.exception != null){
				Debug.Log(r.exception.ToString());
				break;
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		Debug.Log("Stream has finished");
		
	}

}
