/*
 * Plays short player voice lines from several clip arrays through one AudioSource that persists
 * across scenes. Each public play method does nothing while a clip is still playing or when its
 * array is empty. Otherwise it draws a random index that differs from the last index used for that
 * array and plays that clip. The first instance becomes the static instance, and later copies
 * destroy their own GameObject.
 */
using UnityEngine;

/// <summary>
/// Handles Voices for the player. Does not overlap with himself, his clips don't overlap with AnnouncerVoiceManager.
/// </summary>
public class PlayerVoiceManager : MonoBehaviour
{
    public static PlayerVoiceManager instance;

    AudioSource myAS;

    public AudioClip[] Action;
    public AudioClip[] ConsumableAction;
    public AudioClip[] ShopGun;
    public AudioClip[] InApp;
    public AudioClip[] ShopIntro;
    public AudioClip[] LoadingGameplay;

    /// <summary>
    /// -1 means no clip has been played yet, so the first pick can land on any index.
    /// </summary>
    int lastAction = -1;
    int lastConsumableAction = -1;
    int lastShopGun = -1;
    int lastInApp = -1;
    int lastShopIntro = -1;
    int lastLoadingGameplay = -1;

    void Awake()
    {
        // Init vars
        if (instance)
            Destroy(gameObject);
        else
            instance = this;
        
        myAS = GetComponent<AudioSource>();
    }

	void Start () {		
		DontDestroyOnLoad(this);
	}
    
    /// <summary>
    /// Choose a random number between two values, if the picked value matches a given other, be choose another.
    /// </summary>
    int pickRandom(int from, int to, int otherThan = -1){
        int length = to - from;
        if (length <= 0)
            return from;

        int picked = Random.Range(from, to + 1);
        while (picked == otherThan)
            picked = Random.Range(from, to + 1);

        return picked;
    }

    void play(AudioClip clip){
        myAS.clip = clip;
        myAS.Play();        
    }

    public void playAction(){
        // Returning while a clip is playing keeps this manager's own clips from overlapping; the
        // request is simply dropped.
        if (myAS.isPlaying)
            return;

        if (Action.Length == 0)
            return;

        lastAction = pickRandom(0, Action.Length - 1, lastAction);
        play(Action[lastAction]);
    }

    public void playConsumableAction(){
        if (myAS.isPlaying)
            return;

        if (ConsumableAction.Length == 0)
            return;

        lastConsumableAction = pickRandom(0, ConsumableAction.Length - 1, lastConsumableAction);
        play(ConsumableAction[lastConsumableAction]);
    }

    public void playShopGun(){
        if (myAS.isPlaying)
            return;

        if (ShopGun.Length == 0)
            return;

        lastShopGun = pickRandom(0, ShopGun.Length - 1, lastShopGun);
        play(ShopGun[lastShopGun]);
    }

    public void playInApp(){
        if (myAS.isPlaying)
            return;

        if (InApp.Length == 0)
            return;

        lastInApp = pickRandom(0, InApp.Length - 1, lastInApp);
        play(InApp[lastInApp]);
    }

    public void playShopIntro(){
        if (myAS.isPlaying)
            return;

        if (ShopIntro.Length == 0)
            return;

        lastShopIntro = pickRandom(0, ShopIntro.Length - 1, lastShopIntro);
        play(ShopIntro[lastShopIntro]);
    }

    public void playLoadingGameplay(){
        if (myAS.isPlaying)
            return;

        if (LoadingGameplay.Length == 0)
            return;

        lastLoadingGameplay = pickRandom(0, LoadingGameplay.Length - 1, lastLoadingGameplay);
        play(LoadingGameplay[lastLoadingGameplay]);
    }
}
