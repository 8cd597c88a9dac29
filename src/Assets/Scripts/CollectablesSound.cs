/*
 * Plays pickup sounds from six AudioSource components on the same object, taking them in component
 * order: the first three for gems and the next three for hearts. Start must run before either Play
 * method, since the fields only point at real sources once Start has assigned them. Each kind
 * rotates through its three sources so back-to-back pickups use different ones.
 */
using UnityEngine;

public class CollectablesSound : MonoBehaviour {

	private AudioSource[] AudioSources;

	private AudioSource Gem1Sound = new AudioSource();
	private AudioSource Gem2Sound = new AudioSource();
	private AudioSource Gem3Sound = new AudioSource();

	private AudioSource Heart1Sound = new AudioSource();
	private AudioSource Heart2Sound = new AudioSource();
	private AudioSource Heart3Sound = new AudioSource();

	/// <summary>
	/// Both counters start at 1, so the first pickup plays the second source and the cycle runs 2,
	/// 3, 1; a value outside 1 to 3 would play nothing.
	/// </summary>
	private int LastGemSoundNumber = 1;
	private int LastHeartSoundNumber = 1;

	void Start () {
		// Needs at least six AudioSource components, or the indexing below throws.
		AudioSources = GetComponents<AudioSource>();

		Gem1Sound = AudioSources[0];
		Gem2Sound = AudioSources[1];
		Gem3Sound = AudioSources[2];

		Heart1Sound = AudioSources[3];
		Heart2Sound = AudioSources[4];
		Heart3Sound = AudioSources[5];
	}

	public void PlayGemSound() {
		if(LastGemSoundNumber == 1) {
			//play 2
			Gem2Sound.Play();
			LastGemSoundNumber = 2;
		}
		else if(LastGemSoundNumber == 2) {
			//play 3
			Gem3Sound.Play();
			LastGemSoundNumber = 3;
		}
		else if(LastGemSoundNumber == 3) {
			//play 1
			Gem1Sound.Play();
			LastGemSoundNumber = 1;
		}
	}

	public void PlayHeartSound() {
		if(LastHeartSoundNumber == 1) {
			//play 2
			Heart2Sound.Play();
			LastHeartSoundNumber = 2;
		}
		else if(LastHeartSoundNumber == 2) {
			//play 3
			Heart3Sound.Play();
			LastHeartSoundNumber = 3;
		}
		else if(LastHeartSoundNumber == 3) {
			//play 1
			Heart1Sound.Play();
			LastHeartSoundNumber = 1;
		}
	}
}
