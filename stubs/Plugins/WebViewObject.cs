// Plain stand-in for the WebViewObject plug-in (a native web view laid over the game screen): it keeps
// the URL, margins and visibility it is given, and the scripts it is asked to run; it draws nothing
// and loads no page.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	private Action<string> m_callback;

	public string url { get; private set; }
	public bool visibility { get; private set; }
	public int marginLeft { get; private set; }
	public int marginTop { get; private set; }
	public int marginRight { get; private set; }
	public int marginBottom { get; private set; }
	public List<string> evaluatedJS = new List<string>();

	/// <summary>
	/// cb receives the messages the page sends to the game.
	/// </summary>
	public void Init(Action<string> cb)
	{
		m_callback = cb;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		marginLeft = left;
		marginTop = top;
		marginRight = right;
		marginBottom = bottom;
	}

	public void SetVisibility(bool v)
	{
		visibility = v;
	}

	public void LoadURL(string url)
	{
		this.url = url;
	}

	public void EvaluateJS(string js)
	{
		evaluatedJS.Add(js);
	}

	/// <summary>
	/// A message from the page: it goes to the callback given to Init.
	/// </summary>
	public void CallFromJS(string message)
	{
		if (m_callback != null) m_callback(message);
	}
}
