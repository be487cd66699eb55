/*
 * Sword whose cut and thrust effects are the scene objects Effect_SwordHit and Effect_SwordHit2,
 * found in Start.
 */
using UnityEngine;

public class Sword00 : Sword {

	void Start () {
		m_cutParticle = GameObject.Find("Effect_SwordHit").GetComponent<ParticleSystem>();
		m_thrustParticle = GameObject.Find("Effect_SwordHit2").GetComponent<ParticleSystem>();
	}

	void Update () {
	
	}
}
