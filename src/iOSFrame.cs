/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;


public class iOSFrame : MonoBehaviour
{
	public void Start()
	{
	}
	
	public void Update()
	{
	}
	
}
