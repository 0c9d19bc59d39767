/*
 * Destroys or deactivates its GameObject when a trigger condition is met. In plain mode the
 * trigger is a random duration between minTime and maxTime. In particle mode it is the
 * ParticleSystem no longer being alive, and in audio mode it is the AudioSource having stopped.
 * With both modes on, both conditions must hold. The countdown begins in Awake, Start or OnEnable
 * according to startTimerOn. In Call mode it begins only when startTimer is called from outside,
 * and Update does nothing until then.
 */
using UnityEngine;

/// <summary>
/// Automatically destroy this object after a given random timeframe.
/// Supports Particle Systems and AudioSources.
/// </summary>
public class RandomTimedDestroy : MonoBehaviour 
{
    [SerializeField]
    private float minTime = 0.0f;

    [SerializeField]
    private float maxTime = 0.0f;

    [SerializeField]
    private bool particleMode = false;
    private ParticleSystem ps;    

    [SerializeField]
    private bool audioSourceMode = false;
    private AudioSource audioSource;

    [SerializeField]
    private bool disableOnly = false;

    [SerializeField]
    private StartTimerOn startTimerOn;
    public enum StartTimerOn{
        Awake,
        Start,
        Enable,
        Call
    }

	private float timer = 0.0f;
	private float duration = 0.0f;
    /// <summary>
    /// Starts true so the chosen lifecycle mode runs Update without extra setup. Only Call mode
    /// clears it.
    /// </summary>
    private bool started = true;
    
    public void Init(float _minTime, float _maxTime, bool _particleMode, bool _audioSourceMode, bool _disableOnly, StartTimerOn _startTimerOn)
    {
        this.minTime = _minTime;
        this.maxTime = _maxTime;
        this.particleMode = _particleMode;
        this.audioSourceMode = _audioSourceMode;
        this.disableOnly = _disableOnly;
        this.startTimerOn = _startTimerOn;
        // Awake has already run on a component added at run time: the timer starts again with these settings.
        if (_startTimerOn == StartTimerOn.Call)
            started = false;
        else
            startTimer();
    }

	// Use this for initialization
	void Awake () 
	{
		if (startTimerOn == StartTimerOn.Awake)
			startTimer();

		if (startTimerOn == StartTimerOn.Call)
			started = false;
	}

    void Start(){
        // ps and audioSource are fetched only here, so the particle and audio checks in Update
        // depend on Start having run with those modes set.
        if (particleMode)
            ps = GetComponent<ParticleSystem>();

        if (audioSourceMode)
            audioSource = GetComponent<AudioSource>();

        if (startTimerOn == StartTimerOn.Start)
            startTimer();
    }

    void OnEnable(){
        if (startTimerOn == StartTimerOn.Enable)
            startTimer();
    }

	void Update () 
	{
        if (!started)
            return;

		// When particle or audio mode is on, the random duration is ignored and only the playback
		// state decides.
		if (particleMode && audioSourceMode)
        {
            if ((!ps.IsAlive()) && (!audioSource.isPlaying))
                triggerTimer();
        }
		else
        {
            if (particleMode)
            {
                if (!ps.IsAlive())
                    triggerTimer();
            }
            else
            {
                if (audioSourceMode)
                {
                    if (!audioSource.isPlaying)
                        triggerTimer();
                }
                else
                {
                    timer += Time.deltaTime;
                    // Random.Range with floats can return either bound. With minTime and maxTime
                    // both 0, the object goes on the first frame in which timer exceeds 0.
                    if (timer > duration)
                        triggerTimer();
                }
            }
        }        
	}

    private void triggerTimer(){
        if (disableOnly)
            Disable();
        else
            Destroy();
    }

    /// <summary>
    /// Restarting resets the elapsed time and draws a new random duration, so repeated calls
    /// postpone the trigger.
    /// </summary>
    public void startTimer()
    {
        this.started = true;

        timer = 0;
        duration = Random.Range(minTime, maxTime);
    }

	/// <summary>
	/// This parameterless method only calls the static Object.Destroy on the GameObject, so the
	/// component and its whole object are removed.
	/// </summary>
	void Destroy()
    {
		Destroy (this.gameObject);
	}

    void Disable()
    {
        this.gameObject.SetActive(false);
    }
}
