/*
 * Shows the player's last completed level and a badge chosen from it, one badge per eight levels.
 * When that badge index differs from the one saved in PlayerPrefs, the old badge cross-fades to
 * the new one, and the new id is saved as soon as the fade starts. share() draws the saved badge
 * over a background texture, writes it as a JPEG and passes it with a level message to
 * NativeShare.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using  UnityEngine.UI;

public class BadgePanel : MonoBehaviour
{
    public Sprite[] allBadges;
    public Image badge, newBadge;
    public Text txtLevel;
    public Texture2D shareBG;



    // Start is called before the first frame update
    void Start()
    {
        int levelCompleted = PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel);
        txtLevel.text = string.Format("Level: {0}" , levelCompleted);
        // Integer division maps levels to badges: levels 0 to 7 give 0, levels 8 to 15 give 1, and
        // level 17 gives 2.
        int badgeId = levelCompleted /8;
        if(badgeId != PlayerPrefs.GetInt(PlayerPrefsManager.CurrentBadgeId))
        {
            replaceBadge(badgeId);

        }else
        {
            // Clamped so that levels beyond the last sprite keep showing the final badge.
            badge.overrideSprite = allBadges[Mathf.Clamp(badgeId,0,allBadges.Length-1)];
        }
    }

    [ContextMenu("replace badge")]
    void testReplaceBadge()
    {
        replaceBadge(2);
    }

    void replaceBadge(int badgeId)
    {
        StartCoroutine(replaceBadge_CR(badgeId));
        PlayerPrefs.SetInt(PlayerPrefsManager.CurrentBadgeId, badgeId);
    }

    /// <summary>
    /// Shows the previous badge (currentId - 1) on the old image, then fades it out at one alpha
    /// unit per second while growing it. The new image fades in by the complement, so the two
    /// alphas always sum to 1.
    /// </summary>
    IEnumerator replaceBadge_CR(int currentId)
    {
        // get old badge color vairiation to fade to 0
        CanvasGroup oldBadgeCV = badge.GetComponent<CanvasGroup>();
        badge.overrideSprite = allBadges[Mathf.Clamp(currentId-1,0,allBadges.Length-1)];

        // get new badge color variation to fade to 1 and activate the badge
        CanvasGroup newBadgeCV = newBadge.GetComponent<CanvasGroup>();
        newBadge.overrideSprite = allBadges[Mathf.Clamp(currentId,0,allBadges.Length-1)];
        newBadgeCV.alpha = 0;

        newBadge.gameObject.SetActive(true);

        yield return new WaitForSeconds(1);
        
       
        GetComponent<AudioSource>().Play();
        while(oldBadgeCV.alpha >0)
        {
            oldBadgeCV.alpha -= 1f*Time.deltaTime;
            badge.transform.localScale = badge.transform.localScale *(1+1*Time.deltaTime);
            newBadgeCV.alpha = 1-oldBadgeCV.alpha;

            yield return new WaitForEndOfFrame();
        }
        // The loop can overshoot below zero, so the final alpha is set exactly.
        newBadgeCV.alpha = 1;
        badge.gameObject.SetActive(false);

    }


    public void share()
    {
        Debug.Log("Start sharing");
        int badgeId = Mathf.Clamp(PlayerPrefs.GetInt(PlayerPrefsManager.CurrentBadgeId),0,allBadges.Length-1);
        Sprite BGmage = allBadges[badgeId];
        Texture2D tex = new Texture2D(shareBG.width, shareBG.height);
        tex.SetPixels(shareBG.GetPixels());
        // Loops over the badge's size, not the background's, so the badge covers the bottom-left
        // corner of the background.
        for(int x= 0 ; x < BGmage.texture.width ; x++)
        {
            for(int y=0 ; y < BGmage.texture.height ; y++)
            {
                Color bgColor = shareBG.GetPixel(x,y);
                Color wmColor = BGmage.texture.GetPixel(x, y);
     
                // Alpha blend: a badge pixel with alpha 0.25 keeps 75% of the background colour
                // and adds 25% of its own.
                tex.SetPixel(x, y, bgColor * (1 - wmColor.a) + wmColor * wmColor.a);
            }
        }
        tex.Apply();
        CustomConsole.instance.Log("test1");
        string path = Application.persistentDataPath+"/CurrentLevel.jpg";
        System.IO.File.WriteAllBytes (path, tex.EncodeToJPG());
        Destroy(tex);
        int levelCompleted = PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel);
        string message = string.Format("I'm currently level {0} in Carnage TV! #CarnageTV",  levelCompleted.ToString());
        CustomConsole.instance.Log("test2");
        GetComponent<NativeShare>().Share(message, path, string.Empty, string.Empty);

    }

}
