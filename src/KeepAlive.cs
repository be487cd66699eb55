/*
 * Sends count GET requests to url at once, using count up until it is zero. It then polls them
 * every second, logging exceptions on each pass, and finally logs each request's exception or
 * response text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KeepAlive : MonoBehaviour {
	
	public string url = "http://testserver.example:1337/";
	public int count = 30;
	
	IEnumerator Start () {
		
		List<HTTP.Request> requests = new List<HTTP.Request>();
		
		while(count > 0){
			count--;
			HTTP.Request r = new HTTP.Request("GET",url);
			r.Send();
			requests.Add (r);
		}
		
		while(true){
			
			bool done = true;
			foreach(HTTP.Request r in requests){
				done &= r.isDone;
				
				if(r.exception != null){
					Debug.Log(r.exception.ToString());
				}
			}
			
			yield return new WaitForSeconds(1f);
			
			// done is worked out before the wait, so the loop ends one second after every request
			// finishes.
			if(done){
				break;
			}
		}
		
		foreach(HTTP.Request r in requests){
			if(r.exception != null){
				Debug.Log (r.exception.ToString());
			}else{
				Debug.Log (r.response.Text);
			}
		}
		
		Debug.Log("Finished.");
		
	}
}
