/*
 * Animates a sound icon by cycling the first UISprite on this object through three sprite names
 * from that sprite's atlas. Each frame is held for interval seconds, so with the default of 1 a
 * full cycle takes 3 seconds and then repeats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundButtonAnim : MonoBehaviour
{
	private List<string>	sprites = new List<string>();
	public float			interval = 1.0f;
	private UISprite[] sprite;
	private UIAtlas	altas;
	private int i;
	
	// Use this for initialization
	void Start ()
	{
		
		sprite = GetComponents<UISprite>();
		// Only the first UISprite found is used. Its atlas is captured once, so later atlas
		// changes are not seen by the loop.
		altas = sprite[0].atlas;
		sprites.Add("sound_icon_0");
		sprites.Add("sound_icon_1");
		sprites.Add("sound_icon_2");
		
		StartCoroutine("playAnimation");
		
	}
	// Update is called once per frame
	void Update ()
	{
	}

	private IEnumerator playAnimation()
	{
		// The loop never ends on its own. It stops only when the coroutine is stopped or the
		// object is disabled or destroyed.
		while(true)
		{
			sprite[0].sprite = altas.GetSprite(sprites[0]);
			yield return new WaitForSeconds(interval);
			sprite[0].sprite = altas.GetSprite(sprites[1]);
			yield return new WaitForSeconds(interval);
			sprite[0].sprite = altas.GetSprite(sprites[2]);
			yield return new WaitForSeconds(interval);
		}
	}
}
