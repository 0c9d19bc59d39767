using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// List for all sounds, used things so they can be loaded ASAP.
/// </summary>
public class SoundsList : MonoBehaviour {

    public static SoundsList instance;

    public SoundsListVoices Voices;
    [System.Serializable]
    public class SoundsListVoices {
        
    }

	void Awake () {
	    // Last Awake wins the static reference.
	    instance = this;
	}	
	
}
