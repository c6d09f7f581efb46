using UnityEngine;

namespace OwlSoundManagerComponent
{
	/// <summary>
	/// Plays the music (one looping track) and the effects. There is no audio device here: what
	/// plays is kept in the fields below.
	/// </summary>
	public class OwlSoundManager
	{
		static OwlSoundManager instance;
		public static OwlSoundManager Instance
		{
			get
			{
				if (instance == null) instance = new OwlSoundManager();
				return instance;
			}
		}

		public float bgmVolume = 1f;
		public float sfxVolume = 1f;
		public bool bgmLoop = true;
		/// <summary>The music playing, null when stopped.</summary>
		public AudioClip bgm;
		public float bgmClipVolume;
		/// <summary>The last effect played.</summary>
		public AudioClip lastSfx;
		public float lastSfxVolume;

		public void SetBgmVolumn(float volume)
		{
			bgmVolume = volume;
		}

		public void SetSfxVolumn(float volume)
		{
			sfxVolume = volume;
		}

		public void SetBgmLoop(bool loop)
		{
			bgmLoop = loop;
		}

		public void PlayBgmWith(AudioClip clip, float volume)
		{
			bgm = clip;
			bgmClipVolume = volume;
		}

		public void PlaySfxWith(AudioClip clip, float volume)
		{
			lastSfx = clip;
			lastSfxVolume = volume;
		}

		public void StopBgm()
		{
			bgm = null;
		}
	}
}
