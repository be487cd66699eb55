/*
 * Straight projectile that keeps a boomerang sound going while it moves and plays a repel sound
 * when it breaks, each before the inherited behaviour runs.
 */
using UnityEngine;

public class Boss1SwordThrow : ProjectileStraight
{
	protected override void UpdateCore()
	{
		var inst = SoundManager.GetInstance();
		// The sound is played only when it is not already playing, so calling this on every update
		// does not restart it each frame.
		if (inst != null && inst.IsSePlaying(SoundManager.eSound.SABER_BOOMERANG) == false)
		{
			inst.PlaySe(SoundManager.eSound.SABER_BOOMERANG);
		}
		base.UpdateCore();
	}

	protected override void OnStateBreakCore()
	{
		var inst = SoundManager.GetInstance();
		if (inst != null)
		{
			inst.PlaySe(SoundManager.eSound.BOOMERANG_REPEL);
		}
		base.OnStateBreakCore();
	}
}
