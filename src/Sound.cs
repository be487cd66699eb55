using UnityEngine;

public class Sound :MonoBehaviour
{
	public AudioClip damageSE;
	public AudioClip attackSE;
	
	/// <summary>
	/// PlayOneShot on the attached AudioSource plays on top of sounds already playing.
	/// </summary>
	public void OnDamgeSE() {
		audio.PlayOneShot(damageSE);
	}
	
	public void OnAttackSE() {
		audio.PlayOneShot(attackSE);
		
	}

	// Update is called once per frame
	void Update ()
	{
	

	}
}
