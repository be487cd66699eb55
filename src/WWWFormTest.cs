using UnityEngine;
using System.Collections;

public class WWWFormTest : MonoBehaviour {

	public string url = "http://formserver.example/";
	
	IEnumerator Start (){
		
		WWWForm w = new WWWForm();
		w.AddField ("hello", "world");
		w.AddBinaryData ("file", new byte[]{0x41,0x41,0x41,0x41});
	
		// Request built from the form. The loop below ends when the request is done, logging an exception if one is recorded.
		HTTP.Request r = new HTTP.Request(url,w);
		r.Send ();
		
		while(!r.isDone || r.exception != null){
			if(r.exception != null){
				Debug.Log(r.exception.ToString());
				break;
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		Debug.Log("Stream has finished");
		
	}
}
