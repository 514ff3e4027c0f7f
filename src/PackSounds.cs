/*
 * Sets this object's AudioSource clip to match the current pack by looking up the pack's short id
 * in two parallel arrays. It does this first for the last visited pack on Start, then again
 * whenever the controller reports a new pack.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PackSounds : MonoBehaviour {
	public string[] packShortNameIdentifiers;
	public AudioClip[] audioClips;
	
	void Start () {
		D.Assert(packShortNameIdentifiers != null, "PackSounds.packNames hasn't been set!");
		D.Assert(audioClips != null, "PackSounds.audioClips hasn't been set!");
		D.Assert(packShortNameIdentifiers.Length == audioClips.Length,
			"PackSounds.packNames and PackSounds.audioClips aren't of the same size!");
		
		// The event is static, so the handler is removed again in OnDestroy.
		LevelSequenceController.sequenceLoadedEvent += HandleLevelSequenceControllersequenceLoadedEvent;
		string shortNameId = UserData.GetLastPackVisitedShortNameId();
		if (shortNameId != null)
		{
			PickAudioClipWithPackShortNameId(shortNameId);
		}
	}
	
	void OnDestroy()
	{
		LevelSequenceController.sequenceLoadedEvent -= HandleLevelSequenceControllersequenceLoadedEvent;
	}
	
	private void PickAudioClipWithPackShortNameId(string shortNameId)
	{
		for (int i = 0; i < packShortNameIdentifiers.Length; i++)
		{
			// There is no break, so the last matching entry wins, and an unknown id leaves the
			// clip unchanged.
			if (packShortNameIdentifiers[i].Equals(shortNameId))
			{
				audio.clip = audioClips[i];
			}
		}
	}

	void HandleLevelSequenceControllersequenceLoadedEvent (LevelSequence sequence)
	{
		if (sequence != null)
		{
			PickAudioClipWithPackShortNameId(sequence.ShortNameIdentifier);
		}
	}
}
