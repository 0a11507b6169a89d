// Stand-in for UnityEngine's AudioSource and AudioClip (headless engine replacement: playback state only).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		private bool m_Playing;
		private float m_Start, m_Played;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }

		private float Elapsed { get { return m_Played + (m_Playing ? (Time.time - m_Start) * Mathf.Abs(pitch) : 0f); } }
		// Playing until stopped, paused, or the clip (not looping) has run its length.
		public bool isPlaying { get { return m_Playing && clip != null && (loop || Elapsed < clip.length) && isActiveAndEnabled; } }

		public void Play()
		{
			m_Played = 0f;
			m_Start = Time.time;
			m_Playing = true;
		}
		public void Stop()
		{
			m_Playing = false;
			m_Played = 0f;
		}
		public void Pause()
		{
			m_Played = Elapsed;
			m_Playing = false;
		}
		public void PlayOneShot(AudioClip clip) { }
	}
}
