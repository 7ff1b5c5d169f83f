using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds by clip name (loaded through Resources): 2D sounds and music on this
/// object, positional sounds at a point or on an object. Every source is kept under a key, one per
/// clip and owner ("<object name> <clip>"), and reused, so FadeOut can find it. Volumes scale the
/// sounds and the music apart; mute silences every source. One per game, kept across scenes.
/// </summary>
public class SoundManager : MonoBehaviour {

	public float musicVolume = 0.5f;
	public float soundVolume = 0.5f;
	public bool mute = false;
	/// <summary>
	/// Seconds FadeOut takes to bring a source to silence.
	/// </summary>
	public float fadeOutTime = 0.5f;

	private static SoundManager manager;
	private Dictionary<string, SoundSource> sources = new Dictionary<string, SoundSource>();
	private SoundSource music;
	private HashSet<string> missingClips = new HashSet<string>();

	private class SoundSource {
		public AudioSource source;
		public GameObject holder;
		public float volume;
		public bool isMusic;
		public bool fading;
		/// <summary>
		/// Counts the fades, so a fade that was taken over stops.
		/// </summary>
		public int fadeId;
		/// <summary>
		/// 1, going down to 0 while the source fades out.
		/// </summary>
		public float fade = 1f;
	}

	public static SoundManager GetSoundManager () {
		if (manager == null) {
			manager = (SoundManager)FindObjectOfType(typeof(SoundManager));
		}
		return manager;
	}

	void Awake () {
		// The first manager stays for the whole game; a later one is hidden at once and removed.
		if (manager != null && manager != this) {
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}
		manager = this;
		DontDestroyOnLoad(gameObject);
		// The options screen saves these; they hold from the start.
		musicVolume = PlayerPrefs.GetFloat("MusicVolume", musicVolume);
		soundVolume = PlayerPrefs.GetFloat("SoundVolume", soundVolume);
		mute = PlayerPrefs.GetInt("SoundsEnabled", mute ? 0 : 1) == 0;
	}

	/// <summary>
	/// A sound heard the same everywhere (menu clicks). music: scaled by the music volume instead
	/// of the sound volume.
	/// </summary>
	public AudioSource Play2DSound (string clipName, float volume, float pitch, bool loop, bool music) {
		SoundSource s = GetSource("2D " + clipName, gameObject);
		return StartSource(s, clipName, volume, pitch, loop, music, true);
	}

	/// <summary>
	/// A sound at a point of the world, kept under "<owner> <clip>".
	/// </summary>
	public AudioSource Play (string clipName, Vector3 position, float volume, float pitch, string owner) {
		SoundSource s = GetSource(owner + " " + clipName, null);
		s.holder.transform.position = position;
		return StartSource(s, clipName, volume, pitch, false, false, true);
	}

	/// <summary>
	/// A sound on the object, kept under "<object name> <clip>"; it moves with the object.
	/// </summary>
	public AudioSource PlayClip (string clipName, Transform target, bool loop, float volume, float pitch) {
		return PlayClip(clipName, target, loop, volume, pitch, true, true);
	}

	/// <summary>
	/// attach: the source moves with the object (else it stays where the object is now).
	/// restart: a source already playing this clip starts again (else it plays on).
	/// </summary>
	public AudioSource PlayClip (string clipName, Transform target, bool loop, float volume, float pitch, bool attach, bool restart) {
		SoundSource s = GetSource(target.name + " " + clipName, attach ? target.gameObject : null);
		if (!attach) {
			s.holder.transform.position = target.position;
		}
		return StartSource(s, clipName, volume, pitch, loop, false, restart);
	}

	/// <summary>
	/// Fades the source kept under key ("<object name> <clip>") to silence and stops it.
	/// </summary>
	public void FadeOut (string key) {
		SoundSource s;
		if (!sources.TryGetValue(key, out s) || s.source == null || s.fading) {
			return;
		}
		s.fading = true;
		s.fadeId++;
		StartCoroutine(Fade(s, s.fadeId));
	}

	/// <summary>
	/// Loops the music clip, replacing the music that plays.
	/// </summary>
	public void PlayMusic (string clipName, float volume, float pitch) {
		if (music == null || music.source == null) {
			music = new SoundSource();
			music.holder = gameObject;
			music.source = gameObject.AddComponent<AudioSource>();
		}
		StartSource(music, clipName, volume, pitch, true, true, true);
	}

	public void SetMusicVolume (float volume) {
		musicVolume = Mathf.Clamp01(volume);
		UpdateVolumes();
	}

	public void SetSoundVolume (float volume) {
		soundVolume = Mathf.Clamp01(volume);
		UpdateVolumes();
	}

	public void SetMute (bool muted) {
		mute = muted;
		UpdateVolumes();
	}

	SoundSource GetSource (string key, GameObject owner) {
		SoundSource s;
		if (sources.TryGetValue(key, out s) && s.source != null) {
			return s;
		}
		s = new SoundSource();
		if (owner == null) {
			// A source of its own at a point; it stays with this manager across scenes.
			s.holder = new GameObject(key);
			s.holder.transform.parent = transform;
		}
		else {
			s.holder = owner;
		}
		s.source = s.holder.AddComponent<AudioSource>();
		sources[key] = s;
		return s;
	}

	AudioSource StartSource (SoundSource s, string clipName, float volume, float pitch, bool loop, bool isMusic, bool restart) {
		AudioClip clip = Resources.Load(clipName) as AudioClip;
		if (clip == null) {
			if (missingClips.Add(clipName)) {
				Debug.Log("SoundManager: no clip " + clipName);
			}
			return null;
		}
		s.fading = false;
		s.fadeId++;
		s.fade = 1f;
		s.volume = volume;
		s.isMusic = isMusic;
		SetVolume(s);
		AudioSource source = s.source;
		source.pitch = pitch;
		source.loop = loop;
		if (!restart && source.isPlaying && source.clip == clip) {
			return source;
		}
		source.Stop();
		source.clip = clip;
		source.Play();
		return source;
	}

	IEnumerator Fade (SoundSource s, int id) {
		float time = 0f;
		while (s.fading && s.fadeId == id && s.source != null && time < fadeOutTime) {
			time += Time.deltaTime;
			s.fade = Mathf.Clamp01(1f - time / fadeOutTime);
			SetVolume(s);
			yield return null;
		}
		// A PlayClip for the same key while it fades takes the source over again.
		if (s.fading && s.fadeId == id && s.source != null) {
			s.source.Stop();
			s.fading = false;
			s.fade = 1f;
			SetVolume(s);
		}
	}

	void SetVolume (SoundSource s) {
		s.source.mute = mute;
		s.source.volume = mute ? 0f : s.volume * s.fade * (s.isMusic ? musicVolume : soundVolume);
	}

	void UpdateVolumes () {
		foreach (SoundSource s in sources.Values) {
			if (s.source != null) {
				SetVolume(s);
			}
		}
		if (music != null && music.source != null) {
			SetVolume(music);
		}
	}
}
