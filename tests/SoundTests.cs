using UnityEngine;
using Xunit;

namespace Tests
{
	// SoundManager playing the clips of the *SoundData components on the manager object.
	public class SoundTests
	{
		[Fact]
		public void PlaySeAndStopSe()
		{
			TestSupport.ResetEngine();
			GameObject system = new GameObject("MainSystem");
			system.AddComponent<SoundManager>();
			CommonSoundData sound_data = system.AddComponent<CommonSoundData>();
			sound_data.m_buy_se = new SoundDataBase.cSoundUnitData();
			sound_data.m_buy_se.clip = new AudioClip();
			SoundManager sound = SoundManager.GetInstance();

			sound.PlaySe(SoundManager.eSound.BUY);
			Assert.True(sound.IsSePlaying(SoundManager.eSound.BUY));

			// a sound with no clip in the scene plays nothing
			sound.PlaySe(SoundManager.eSound.OK);
			Assert.False(sound.IsSePlaying(SoundManager.eSound.OK));

			sound.StopSe(SoundManager.eSound.BUY);
			Assert.False(sound.IsSePlaying(SoundManager.eSound.BUY));
		}
	}
}
