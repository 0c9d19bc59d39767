/*
 * Plays announcer lines from five clip groups on one AudioSource, keeping a single instance alive
 * across scenes. Each play method skips when a clip is already playing or its group is empty.
 * Otherwise it picks a random clip that differs from the last one chosen in that group. Win,
 * game-over and after-shop lines also play only on a random chance.
 */
using UnityEngine;

public class AnnouncerVoiceManager : MonoBehaviour
{
    //Singleton
    public static AnnouncerVoiceManager instance;

    AudioSource myAS;

    private int lastIntro = -1;
    public AudioClip[] Intro;

    private int lastWin = -1;
    public AudioClip[] Win;

    private int lastGameOver = -1;
    public AudioClip[] GameOver;

    private int lastBonusRound = -1;
    public AudioClip[] BonusRound;

    private int lastAfterShop = -1;
    public AudioClip[] AfterShop;

    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
        myAS = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Returns a random index from 'from' to 'to' inclusive, rerolling while it equals otherThan;
    /// to + 1 is needed because int Random.Range excludes its top. A one-element range returns
    /// 'from' at once, so the reroll cannot loop. Example: three clips and last 1 roll within 0..2
    /// until 0 or 2 comes up.
    /// </summary>
    int pickRandom(int from, int to, int otherThan = -1)
    {
        int length = to - from;
        if (length <= 0) return from;

        int r = Random.Range(from, to + 1);

        while (r == otherThan) //pick other number
        {
            r = Random.Range(from, to + 1);
        }
        return r;
    }

    void play(AudioClip clip)
    {
        myAS.clip = clip;
        myAS.Play();
    }

    public void playIntro()
    {
        if (myAS.isPlaying) return;

        if (Intro.Length == 0) return;
        lastIntro = pickRandom(0, Intro.Length - 1, lastIntro);
        play(Intro[lastIntro]);
    }

    public void playWin()
    {
        if (myAS.isPlaying) return;

        if (Win.Length == 0) return;
        float c = .3f;
        // A Random.value above .3 skips the line, so a win plays a clip about 30% of the time.
        if (Random.value > c) return;

        lastWin = pickRandom(0, Win.Length - 1, lastWin);
        play(Win[lastWin]);
    }

    public void playGameOver()
    {
        if (myAS.isPlaying) return;

        if (GameOver.Length == 0) return;
        float c = .3f;
        if (Random.value > c) return;

        lastGameOver = pickRandom(0, GameOver.Length - 1, lastGameOver);
        play(GameOver[lastGameOver]);
    }

    public void playBonusRound()
    {
        if (myAS.isPlaying) return;

        if (BonusRound.Length == 0) return;
        lastBonusRound = pickRandom(0, BonusRound.Length - 1, lastBonusRound);
        play(BonusRound[lastBonusRound]);
    }
    public void playAfterShop()
    {
        if (myAS.isPlaying) return;

        if (AfterShop.Length == 0) return;
        float c = .4f;
        if (Random.value > c) return;

        lastAfterShop = pickRandom(0, AfterShop.Length - 1, lastAfterShop);
        play(AfterShop[lastAfterShop]);
    }
}
