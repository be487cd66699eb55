/*
 * Waits one frame, starts the socket's Dispatcher coroutine, connects to url, logs each text
 * message received, then sends three text messages.
 */
using UnityEngine;
using System.Collections;

public class WebSocketExample : MonoBehaviour {
	public string url = "http://socketserver.example:8888/";

	IEnumerator Start () {
		
		yield return null;
		
		HTTP.WebSocket ws = new HTTP.WebSocket();
		StartCoroutine(ws.Dispatcher());
		
		ws.Connect(url);
		
		ws.OnTextMessageRecv += (e) => {
			Debug.Log ("Reply came from server -> "+e);
		};
		
		ws.Send("Hello");
		ws.Send ("Hello again!");
		ws.Send ("Goodbye");
		
	}
}
