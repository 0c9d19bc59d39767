/*
 * Plays the end-of-level results screen: it counts up the cash earned, randomly rolled gifts of
 * five kinds and remaining lives, adding points for each to the level score, then pays out coins
 * and reports the stored total score. processResults sets the cash and starts
 * processAnimatedResults, which resets every row through DisplayDefaults and then animates each
 * row in turn, with fadeIn coroutines running alongside. Coins and TotalScore are written only at
 * the very end of that coroutine, so if it is stopped or the object is disabled before then,
 * nothing from the run is saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class ResultsUI : MonoBehaviour
{
    public GameObject panel;

    [SerializeField] private Button btn_Shop;
    [SerializeField] private AudioClip song;
    [SerializeField] private Text cashEarned;

    [SerializeField] private Text spatula;
    [SerializeField] private Text toaster;
    [SerializeField] private Text dvd;
    [SerializeField] private Text iron;
    [SerializeField] private Text microwave;
    [SerializeField] private Text energy;

    [SerializeField] private Text totalScore;
    /// <summary>
    /// Converts score to bonus cash as score / 100 * 168.167, truncated to int; for example a score
    /// of 1000 gives 10 * 168.167 = 1681.67, shown as 1681.
    /// </summary>
    private float scoreMultiplier = 168.167f;
    [SerializeField] private Text cashBonus;

    void Start()
    {
        Display(false);
    }

    public void Display(bool value)
    {
        panel.SetActive(value);
        if (value)
        {
            LevelManager.instance.GetComponent<AudioSource>().clip = song;
            LevelManager.instance.GetComponent<AudioSource>().Play();
        }
    }

    public void btn_MainMenu()
    {
        // Loads the ad scene only when more than 300 seconds have passed since the last ad and the
        // noAds flag, which Purchaser's reward code sets to 1, is not 1; otherwise it goes
        // straight to the career menu.
        if (GameManager.instance.lastAdWatched + 300f < Time.time && PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds) != 1)
        {
            SceneManager.LoadScene("AdScene");
        }
        else
        {
            SceneManager.LoadScene("CareerMenu");
        }
    }

    public void processResults(int _cashEarned, int _giftsQte, int _LifesLeft, float _rollMultiplier)
    {
        // Stopping all coroutines also stops any running fadeIn, so calling this again restarts
        // the animation from the defaults instead of running two at once.
        StopAllCoroutines();
        // Positive while a rewarded ad was watched in the last 1800 seconds; for example, watched
        // at 1000 with Time.time at 2500 leaves 300 seconds, so the cash is doubled.
        float secondsLeft = GameManager.instance.lastRewardedAdWatched + 1800f - Time.time;
        if (secondsLeft > 0)
        {
            _cashEarned *= 2;
        }
        StartCoroutine(processAnimatedResults(_cashEarned, _giftsQte, _LifesLeft, _rollMultiplier));
    }

    public void DisplayDefaults()
    {
        cashEarned.text = "0";
        cashEarned.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        spatula.text = "0";
        spatula.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        toaster.text = "0";
        toaster.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        dvd.text = "0";
        dvd.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        iron.text = "0";
        iron.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        microwave.text = "0";
        microwave.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        energy.text = "0";
        energy.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        // The total starts at the level score before gift and life points; the bonus shows only
        // the score conversion, and cash is added to it as the cash row counts up.
        totalScore.text = LevelManager.instance.getScore().ToString();
        cashBonus.text = ((int)(LevelManager.instance.getScore() / 100f * scoreMultiplier)).ToString();
        btn_Shop.interactable = false;
        btn_Shop.GetComponent<CanvasGroup>().alpha = 0;
    }

    IEnumerator processAnimatedResults(int _cashEarned, int _giftsQte, int _LifesLeft, float _rollMultiplier)
    {
        float fadeTime = 0.17f;
        float timeBetweenDisplays = 0.1f;
        float timeToDisplay = 0.6f;

        int score = LevelManager.instance.getScore();

        DisplayDefaults();

        int spatulaQte = 0;
        int toasterQte = 0;
        int dvdQte = 0;
        int ironQte = 0;
        int microwaveQte = 0;

        for (int i = 0; i < _giftsQte; i++)
        {
            // With a multiplier of 1 the thresholds give about 2% microwave, 10% iron, 18% DVD,
            // 30% toaster and 40% spatula; a multiplier above 1 shifts rolls toward spatulas,
            // below 1 toward the rarer items.
            float roll = Random.value * _rollMultiplier;
            if (roll < 0.02f) { microwaveQte++; }
            else if (roll < 0.12f) { ironQte++; }
            else if (roll < 0.3f) { dvdQte++; }
            else if (roll < 0.6f) { toasterQte++; }
            else { spatulaQte++; }
        }


        //cash
        StartCoroutine(fadeIn(cashEarned.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (_cashEarned > 0)
        {
            float currentDisplayedQte = 0;
            while (currentDisplayedQte < _cashEarned)
            {
                // Each frame adds the total times deltaTime / 0.6, so the count takes about 0.6
                // seconds whatever its size; for 3000 cash at 60 fps that is about 83 per frame,
                // and the clamp makes the final frame land exactly on the total.
                currentDisplayedQte += _cashEarned * (Time.deltaTime / timeToDisplay);
                if (currentDisplayedQte > _cashEarned) { currentDisplayedQte = _cashEarned; }
                cashEarned.text = ((int)currentDisplayedQte).ToString();
                // During the cash phase the bonus adds the partly counted cash; later phases add
                // the full _cashEarned instead.
                cashBonus.text = ((int)(score / 100f * scoreMultiplier) + (int)currentDisplayedQte).ToString();
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);

        //spatula
        StartCoroutine(fadeIn(spatula.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (spatulaQte > 0)
        {
            float currentDisplayedQte = 0;
            int lastDisplayedInt = 0;
            while (currentDisplayedQte < spatulaQte)
            {
                currentDisplayedQte += spatulaQte * (Time.deltaTime / timeToDisplay);
                if (currentDisplayedQte > spatulaQte) { currentDisplayedQte = spatulaQte; }
                spatula.text = ((int)currentDisplayedQte).ToString();
                // Points are added only for whole items newly passed since the last frame, so each
                // item is scored once even when a frame skips several; for example, going from 1.4
                // to 3.1 spatulas adds (3 - 1) * 20 = 40.
                score += ((int)currentDisplayedQte - lastDisplayedInt) * 20;
                lastDisplayedInt = (int)currentDisplayedQte;
                totalScore.text = score.ToString();
                cashBonus.text = ((int)(score / 100f * scoreMultiplier) + _cashEarned).ToString();
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);

        //toaster
        StartCoroutine(fadeIn(toaster.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (toasterQte > 0)
        {
            float currentDisplayedQte = 0;
            int lastDisplayedInt = 0;
            while (currentDisplayedQte < toasterQte)
            {
                currentDisplayedQte += toasterQte * (Time.deltaTime / timeToDisplay);
                if (currentDisplayedQte > toasterQte) { currentDisplayedQte = toasterQte; }
                toaster.text = ((int)currentDisplayedQte).ToString();
                // Same counting as the spatula row, at 40 points per toaster.
                score += ((int)currentDisplayedQte - lastDisplayedInt) * 40;
                lastDisplayedInt = (int)currentDisplayedQte;
                totalScore.text = score.ToString();
                cashBonus.text = ((int)(score / 100f * scoreMultiplier) + _cashEarned).ToString();
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);

        //dvd
        StartCoroutine(fadeIn(dvd.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (dvdQte > 0)
        {
            float currentDisplayedQte = 0;
            int lastDisplayedInt = 0;
            while (currentDisplayedQte < dvdQte)
            {
                currentDisplayedQte += dvdQte * (Time.deltaTime / timeToDisplay);
                if (currentDisplayedQte > dvdQte) { currentDisplayedQte = dvdQte; }
                dvd.text = ((int)currentDisplayedQte).ToString();
                // DVDs are worth 60 points each.
                score += ((int)currentDisplayedQte - lastDisplayedInt) * 60;
                lastDisplayedInt = (int)currentDisplayedQte;
                totalScore.text = score.ToString();
                cashBonus.text = ((int)(score / 100f * scoreMultiplier) + _cashEarned).ToString();
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);

        //iron
        StartCoroutine(fadeIn(iron.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (ironQte > 0)
        {
            float currentDisplayedQte = 0;
            int lastDisplayedInt = 0;
            while (currentDisplayedQte < ironQte)
            {
                currentDisplayedQte += ironQte * (Time.deltaTime / timeToDisplay);
                if (currentDisplayedQte > ironQte) { currentDisplayedQte = ironQte; }
                iron.text = ((int)currentDisplayedQte).ToString();
                // Irons are worth 120 points each.
                score += ((int)currentDisplayedQte - lastDisplayedInt) * 120;
                lastDisplayedInt = (int)currentDisplayedQte;
                totalScore.text = score.ToString();
                cashBonus.text = ((int)(score / 100f * scoreMultiplier) + _cashEarned).ToString();
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);

        //microwave
        StartCoroutine(fadeIn(microwave.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (microwaveQte > 0)
        {
            float currentDisplayedQte = 0;
            int lastDisplayedInt = 0;
            while (currentDisplayedQte < microwaveQte)
            {
                currentDisplayedQte += microwaveQte * (Time.deltaTime / timeToDisplay);
                if (currentDisplayedQte > microwaveQte) { currentDisplayedQte = microwaveQte; }
                microwave.text = ((int)currentDisplayedQte).ToString();
                // Microwaves are worth 300 points each, the most of any gift, matching the rarest
                // roll.
                score += ((int)currentDisplayedQte - lastDisplayedInt) * 300;
                lastDisplayedInt = (int)currentDisplayedQte;
                totalScore.text = score.ToString();
                cashBonus.text = ((int)(score / 100f * scoreMultiplier) + _cashEarned).ToString();
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);

        //energy
        StartCoroutine(fadeIn(energy.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (_LifesLeft > 0)
        {
            float currentDisplayedQte = 0;
            int lastDisplayedInt = 0;
            while (currentDisplayedQte < _LifesLeft)
            {
                // Lives count up over half the usual time, about 0.3 seconds, at 30 points each.
                currentDisplayedQte += _LifesLeft * (Time.deltaTime / (timeToDisplay / 2));
                if (currentDisplayedQte > _LifesLeft) { currentDisplayedQte = _LifesLeft; }
                energy.text = ((int)currentDisplayedQte).ToString();
                score += ((int)currentDisplayedQte - lastDisplayedInt) * 30;
                lastDisplayedInt = (int)currentDisplayedQte;
                totalScore.text = score.ToString();
                cashBonus.text = ((int)(score / 100f * scoreMultiplier) + _cashEarned).ToString();
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);

        btn_Shop.interactable = true;
        StartCoroutine(fadeIn(btn_Shop.GetComponent<CanvasGroup>(), fadeTime));

        // The payout uses the final score after all gift and life points, plus the full cash,
        // matching the last bonus text shown.
        PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, _cashEarned + (int)(score / 100f * scoreMultiplier));
        PlayerPrefsManager.AddInt(PlayerPrefsManager.TotalScore, score);
        // Reports the accumulated total stored in PlayerPrefs, read after the line above adds this
        // run's score, not just the score of this level.
        Social.ReportScore(PlayerPrefs.GetInt(PlayerPrefsManager.TotalScore), "LEADERBOARD_ID", (success) =>
        {

        });
    }

    IEnumerator fadeIn(CanvasGroup cg, float time)
    {
        // Raises alpha by deltaTime / time each frame and clamps it at 1, so with 0.17 seconds it
        // takes about ten frames at 60 fps; a group already at full alpha ends at once.
        while (cg.alpha < 1)
        {
            cg.alpha += Time.deltaTime / time;
            cg.alpha = Mathf.Clamp01(cg.alpha);
            yield return new WaitForEndOfFrame();
        }
    }
}
