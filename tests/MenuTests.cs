// J1–J12: the menus and the economy, driven as a player drives them.
using System;
using System.IO;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the menus and the economy through the shared GameTest harness, the way a player would.
/// Run is given script steps: clicks on object paths, waits in seconds and slider values. Each test
/// then checks loaded scenes, log lines, UI text and PlayerPrefs. Program.Boot(dataPath) restarts
/// the game within a test, while PlayerPrefs set just before it persist across the restart. Several
/// tests set InApp.noAds or IntroMessage before a reboot so that Play leads straight to CareerMenu,
/// as J2 shows, which keeps the later steps short.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Looks up the AudioSource at a scene path so a test can read which clip a voice object holds
    /// and whether it is playing.
    /// </summary>
    static AudioSource Voice(string path)
    {
        return Find<AudioSource>(path);
    }

    [Fact]
    public void J1_boot_signs_in_and_gives_a_fresh_install_its_coins()
    {
        // At 0.1 s the platform SDK has started and a fresh install holds 5000 coins, but sign-in
        // has not finished yet.
        Run("wait 0.1");
        Assert.True(Facebook.Unity.FB.IsInitialized);
        Assert.Contains(logs, l => l.Contains("FB.ActivateApp"));
        Assert.Equal(5000, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
        Assert.Equal("Intro", Voice("Announcer").clip.name);
        Assert.True(Voice("Announcer").isPlaying);
        Assert.DoesNotContain("Authentication successful", logs);

        // Sign-in completes within the next half second, so by 0.6 s the authentication log lines
        // and the authenticated state are present.
        Run("wait 0.5");
        Assert.Contains("Authentication successful", logs);
        Assert.Contains(logs, l => l.StartsWith("Username: ") && l.Contains("User ID: local-") && l.Contains("IsUnderage: False"));
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        NoExceptions();
    }

    [Fact]
    public void J2_the_intro_shows_once_and_the_next_start_keeps_the_coins()
    {
        // A fresh save shows the IntroMessage scene once; Go from there opens the AdScene.
        Run("click Menu/Play");
        Assert.Equal(new[] { "IntroMessage" }, Engine.LoadedScenes);
        Run("click Intro/Go");
        Assert.Equal(new[] { "AdScene" }, Engine.LoadedScenes);

        // The coins are written before the reboot so the test can show that boot keeps an existing
        // balance rather than resetting it to 5000.
        PlayerPrefs.SetInt(PlayerPrefsManager.Coins, 1234);
        Program.Boot(dataPath);
        Assert.Equal(1234, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
        Run("click Menu/Play");
        Assert.Equal(new[] { "AdScene" }, Engine.LoadedScenes);

        // With no-ads bought, Play leads straight to the career menu.
        PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
        Program.Boot(dataPath);
        Run("click Menu/Play");
        Assert.Equal(new[] { "CareerMenu" }, Engine.LoadedScenes);
    }

    [Fact]
    public void J2_an_ad_watched_within_300_seconds_skips_the_ad_scene()
    {
        // The 3.5 s wait covers the interstitial that closes at about 3 s, so the career menu is
        // showing by then.
        Run("click Menu/Play", "click Intro/Go", "wait 3.5");
        Assert.Equal(new[] { "CareerMenu" }, Engine.LoadedScenes);
        // Delete wipes the save and resets IntroMessage, as J11 shows. IntroMessage is set again
        // here so Play skips the intro. The ad watched about 3.5 s earlier is inside the 300 s
        // window, so AdScene is skipped as well.
        Run("click Career/Options", "click Options/Panel/Delete", "wait 0.1");
        PlayerPrefs.SetInt(PlayerPrefsManager.IntroMessage, 1);
        Run("click Menu/Play");
        Assert.Equal(new[] { "CareerMenu" }, Engine.LoadedScenes);
    }

    [Fact]
    public void J3_the_interstitial_shows_at_3_s_and_its_close_leads_on()
    {
        // At 2.9 s no ad has played; the 0.2 s that follow cross the 3 s mark, so the ad for the
        // normal zone plays and its close loads CareerMenu.
        Run("click Menu/Play", "click Intro/Go", "wait 2.9");
        Assert.Equal(new[] { "AdScene" }, Engine.LoadedScenes);
        Assert.DoesNotContain(logs, l => l.Contains("playing ad"));
        Run("wait 0.2");
        Assert.Contains(logs, l => l.Contains("playing ad for zone " + MyFuse.AndroidNormal));
        Assert.Equal(new[] { "CareerMenu" }, Engine.LoadedScenes);
        // lastAdWatched holds the time the ad played, so it falls between 3 and 3.2 here.
        Assert.InRange(GameManager.instance.lastAdWatched, 3, 3.2f);
    }

    [Fact]
    public void J3_the_exit_at_7_s_is_the_fallback_when_no_ad_closes()
    {
        // With the MyFuse component destroyed, no ad can play or close, and only the 7 s exit
        // moves the player on.
        UnityEngine.Object.DestroyImmediate(GameManager.instance.GetComponent<MyFuse>());
        Run("click Menu/Play", "click Intro/Go", "wait 6.9");
        Assert.Equal(new[] { "AdScene" }, Engine.LoadedScenes);
        Run("wait 0.2");
        Assert.Equal(new[] { "CareerMenu" }, Engine.LoadedScenes);
        // lastAdWatched keeps -10000 because no ad was recorded in this run.
        Assert.Equal(-10000, GameManager.instance.lastAdWatched);
    }

    [Fact]
    public void J4_the_career_menu_shows_coins_score_boost_and_the_guns_bar()
    {
        PlayerPrefs.SetInt(PlayerPrefsManager.TotalScore, 1234567);
        PlayerPrefs.SetInt(PlayerPrefsManager.Guns.lastUnlockedGunID, 1);
        ToCareer();
        // Numbers are grouped in threes with a space: 5000 shows as "5 000" and 1234567 as "1 234
        // 567".
        Assert.Equal("5 000", TextAt("Career/Coins"));
        Assert.Equal("Total Score: 1 234 567", TextAt("Career/Score"));
        Assert.True(Find<Button>("Career/Boost").interactable);
        Assert.Equal("00:00", TextAt("Career/BoostTime"));
        Assert.Equal(0.6333f, Find<Scrollbar>("Career/Guns").value, 3);
        Assert.Equal("ShopIntro", Voice("PlayerVoice").clip.name);
        Assert.True(FuseSDK.ZoneHasRewarded(MyFuse.AndroidRewarded));
        // A boost begun while the menu shows is counted down from the next refresh (a purchase).
        GameManager.instance.lastRewardedAdWatched = Time.time;
        Run("click Shop/Grenade/Buy");
        Assert.Equal("30:00", TextAt("Career/BoostTime"));
        NoExceptions();
    }

    [Fact]
    public void J5_Go_loads_the_next_level_and_TestLevel_loads_Level1()
    {
        ToCareer();
        // On a fresh save Go loads BaseLevel with Tutorial as the target, and the level is not
        // marked as a test.
        Run("click Career/Go", "wait 0.1");
        Assert.Contains("BaseLevel", Engine.LoadedScenes);
        Assert.Equal("Tutorial", GameManager.instance.targetLevel);
        Assert.False(GameManager.instance.currentLevelIsATest);

        PlayerPrefs.SetInt(PlayerPrefsManager.IntroMessage, 1);
        PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
        Program.Boot(dataPath);
        // TestLevel always targets Level1 and marks it as a test; the 2.5 s wait lets the Level1
        // scene load.
        Run("click Menu/Play", "click Career/TestLevel", "wait 2.5");
        Assert.Equal("Level1", GameManager.instance.targetLevel);
        Assert.True(GameManager.instance.currentLevelIsATest);
        Assert.Contains("Level1", Engine.LoadedScenes);
    }

    [Fact]
    public void J5_mistake_too_few_guns_equipped_shows_a_warning_and_loads_nothing()
    {
        // With guns up to id 7 unlocked, only the two comma-separated ids "0,1" are equipped. That
        // is below the required 5, so Go shows the warning and leaves CareerMenu as the only
        // loaded scene.
        PlayerPrefs.SetInt(PlayerPrefsManager.Guns.lastUnlockedGunID, 7);
        PlayerPrefs.SetString(PlayerPrefsManager.Guns.equipedGuns, "0,1");
        ToCareer();
        Run("click Career/Go", "wait 0.1");
        Assert.Equal(new[] { "CareerMenu" }, Engine.LoadedScenes);
        Assert.Equal("WARNING", TextAt("Career/Popup/Title"));
        Assert.Equal("You must equip at least 5 guns before you can start.\n\nCurrently equiped: 2\n", TextAt("Career/Popup/Content"));
    }

    /// <summary>
    /// Each row gives levels completed, whether the bonus was played, and the expected next level.
    /// For example, 4 done with the bonus unplayed gives Bonus, while the same 4 with the bonus
    /// played gives Level2.
    /// </summary>
    [Theory]
    [InlineData(0, 0, "Tutorial")]
    [InlineData(1, 0, "Level1")]
    [InlineData(2, 0, "Level2")]
    [InlineData(4, 0, "Bonus")]
    [InlineData(4, 1, "Level2")]
    [InlineData(10, 0, "Bonus")]
    public void J5_the_next_level_cycles_after_the_tutorial_with_a_bonus_after_4_and_every_10th(int done, int bonusPlayed, string next)
    {
        PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, done);
        PlayerPrefs.SetInt(PlayerPrefsManager.BonusLevelCompleted, bonusPlayed);
        Assert.Equal(next, GameManager.instance.getNextLevelName());
    }

    [Fact]
    public void J6_the_rate_prompt_shows_every_5_levels_until_rated()
    {
        // At 4 completed levels no rate prompt appears.
        PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, 4);
        ToCareer();
        Assert.Null(GameObject.Find("Career/RatePanel"));
        // No-ads is set so that each reboot in CareerWithRatePanel goes from Play straight to
        // CareerMenu.
        PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
        Assert.True(CareerWithRatePanel(5));
        // Later hides the panel without rating, so the prompt is absent at 9 and returns at 10.
        // After Rate opens the store page, it stays away even at 20.
        Run("click Career/RatePanel/Later");
        Assert.Null(GameObject.Find("Career/RatePanel"));
        Assert.False(CareerWithRatePanel(9));
        Assert.True(CareerWithRatePanel(10));
        Run("click Career/RatePanel/Rate");
        Assert.Contains(logs, l => l.StartsWith("OpenURL: market://details?id="));
        Assert.Null(GameObject.Find("Career/RatePanel"));
        Assert.False(CareerWithRatePanel(20));
    }

    /// <summary>
    /// Reboots with the given level count, opens the career menu and reports whether the rate panel
    /// exists. The GameObject converts to false when it is not found.
    /// </summary>
    bool CareerWithRatePanel(int levelsDone)
    {
        PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, levelsDone);
        Program.Boot(dataPath);
        Run("click Menu/Play", "wait 0.1");
        return GameObject.Find("Career/RatePanel");
    }

    [Fact]
    public void J7_leaderboards_sign_in_first_when_needed_then_print()
    {
        ToCareer();
        // The reported score of 12 on "board" is what the Leaderboards button prints back.
        Social.ReportScore(12, "board", ok => { });
        Run("click Career/Leaderboards");
        Assert.Contains("Leaderboard board: 12", logs);

        // Not signed in yet: Leaderboards tapped before the sign-in half a second after the start.
        PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
        // Play is clicked right after boot, before the half-second sign-in. Leaderboards therefore
        // has to authenticate first and only then prints.
        Program.Boot(dataPath);
        Run("click Menu/Play");
        Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
        Run("click Career/Leaderboards");
        Assert.Contains("Authentication successful", logs);
        Assert.Contains(logs, l => l.StartsWith("Leaderboard"));
    }

    [Fact]
    public void J8_buying_a_consumable_adds_one_and_takes_its_price()
    {
        ToCareer();
        // The grenade costs 500: coins go from 5000 to 4500, and both the owned count and the coin
        // label update.
        Run("click Shop/Grenade/Buy");
        Assert.Equal("1", TextAt("Shop/Grenade/Owned"));
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.grenade));
        Assert.Equal(4500, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
        Assert.Equal("4 500", TextAt("Career/Coins"));
        Assert.Equal("0", TextAt("Shop/Blast/Owned"));

        // Mistake: too few coins.
        PlayerPrefs.SetInt(PlayerPrefsManager.Coins, 999);
        Run("click Shop/Blast/Buy");
        Assert.Equal("0", TextAt("Shop/Blast/Owned"));
        Assert.Equal(999, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
        Assert.Equal("NoMoney", Engine.Sounds[Engine.Sounds.Count - 1].name);
    }

    [Fact]
    public void J9_a_rewarded_ad_gives_coins_and_a_boost_and_likes_pay_once()
    {
        ToCareer();
        Run("click Career/InApp");
        Assert.True(Find<Button>("InApp/Reward").interactable);
        // The reward button carries the rewarded-ad sprite as its override, which shows that a
        // rewarded ad is available.
        Assert.Same(Find<InAppUI>("InApp").IMGrewardButton, Find<Image>("InApp/Reward").overrideSprite);
        // The rewarded ad adds 5000 coins (5000 to 10000), returns to CareerMenu and starts a 30
        // min boost that disables the Boost button.
        Run("click InApp/Reward", "wait 0.1");
        Assert.Equal(10000, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
        Assert.Equal(new[] { "CareerMenu" }, Engine.LoadedScenes);
        Assert.False(Find<Button>("Career/Boost").interactable);
        Assert.Equal("29:59", TextAt("Career/BoostTime"));
        // After 125 s more the timer reads 27:5x: 30:00 minus about 125.1 s leaves about 27:54.
        Run("wait 125");
        Assert.StartsWith("27:5", TextAt("Career/BoostTime"));

        // Both clicks open the page, but only the first pays, so coins rise once from 10000 to
        // 15000. Reopening the panel then shows that button as CLAIMED while the other like button
        // still offers LIKE US.
        Run("click Career/InApp", "click InApp/LikeBrutal", "click InApp/LikeBrutal");
        Assert.Equal(2, logs.FindAll(l => l == "OpenURL: https://www.facebook.com/100000000000001").Count);
        Assert.Equal(15000, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
        Run("click InApp/Close", "click Career/InApp");
        Assert.Equal("CLAIMED", TextAt("InApp/LikeBrutal/Label"));
        Assert.Equal("LIKE US", TextAt("InApp/LikeSolverio/Label"));

        // Once no-ads is owned, reopening the panel disables the NoAds button.
        PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
        Run("click InApp/Close", "click Career/InApp");
        Assert.False(Find<Button>("InApp/NoAds").interactable);
    }

    [Fact]
    public void J10_every_purchase_answers_unpaid_with_an_error_popup()
    {
        ToCareer();
        Run("click Career/InApp");
        Assert.Contains("OnInitialized: PASS", logs);
        // Every product is declined in this run. Each attempt closes the InApp panel and shows an
        // ERROR popup with the failure reason; the NoAds button maps to the remove_ads product.
        foreach (string product in new[] { "NoAds", "Cash25000", "Cash100000", "Cash250000", "Cash500000" })
        {
            Run("click Career/InApp", "click InApp/" + product);
            Assert.Null(GameObject.Find("InApp/Close"));
            Assert.Equal("ERROR", TextAt("Career/Popup/Title"));
            Assert.Contains("PurchaseFailureReason: PaymentDeclined", TextAt("Career/Popup/Content"));
        }
        Assert.Contains(logs, l => l.Contains("Product: 'remove_ads'"));
        // Declined purchases grant nothing: coins stay 5000 and no-ads stays 0.
        Assert.Equal(5000, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds));
    }

    [Fact]
    public void J10_a_paid_receipt_is_refused_by_the_receipt_check_and_grants_nothing()
    {
        ToCareer();
        Run("click Career/InApp");
        int bought = 0;
        // Counts InAppBought events so the test can show the event fires even for a refused
        // receipt.
        EventsManager.AddListner("InAppBought", () => bought++);

        // A paid receipt exists only here, in the test.
        IStoreController store = (IStoreController)typeof(Purchaser).GetField("m_StoreController", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Product product = store.products.WithID("cash_500000");
        typeof(Product).GetProperty("receipt").SetValue(product, "{\"Store\":\"GooglePlay\",\"TransactionID\":\"GPA.1\",\"Payload\":\"{\\\"json\\\":\\\"{\\\\\\\"productId\\\\\\\":\\\\\\\"cash_500000\\\\\\\"}\\\",\\\"signature\\\":\\\"AAAA\\\"}\"}");
        PurchaseEventArgs args = (PurchaseEventArgs)Activator.CreateInstance(typeof(PurchaseEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { product }, null);

        // ProcessPurchase reports Complete even though the receipt check refuses it. No coins or
        // no-ads are granted, the InApp panel closes, and InAppBought fires once.
        Assert.Equal(PurchaseProcessingResult.Complete, Find<Purchaser>("InApp").ProcessPurchase(args));
        Assert.Contains("Invalid receipt, not unlocking content", logs);
        Assert.Equal(5000, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds));
        Assert.Null(GameObject.Find("InApp/Close"));
        Assert.Equal(1, bought);
    }

    [Fact]
    public void J11_options_set_and_save_the_volumes_and_restore_them_clamped()
    {
        ToCareer();
        OptionsUI options = Find<OptionsUI>("Options");
        // Sliders set the mixer volumes at once, but VolumeMusic stays 0 in PlayerPrefs until
        // Close saves both values.
        Run("click Career/Options", "slide Options/Panel/Music -30", "slide Options/Panel/Effects -12.5");
        options.musicMixer.GetFloat("Volume", out float music);
        options.sfxMixer.GetFloat("Volume", out float effects);
        Assert.Equal(-30, music);
        Assert.Equal(-12.5f, effects);
        Assert.Equal(0, PlayerPrefs.GetFloat(PlayerPrefsManager.Options.VolumeMusic));
        Run("click Options/Panel/Close");
        Assert.Equal(-30, PlayerPrefs.GetFloat(PlayerPrefsManager.Options.VolumeMusic));
        Assert.Equal(-12.5f, PlayerPrefs.GetFloat(PlayerPrefsManager.Options.VolumeFX));

        // A saved effects volume of -200 comes back clamped to -80, both on the slider and in the
        // mixer. The 3.5 s wait takes Play through the AdScene to CareerMenu.
        PlayerPrefs.SetFloat(PlayerPrefsManager.Options.VolumeFX, -200);
        Program.Boot(dataPath);
        Run("click Menu/Play", "wait 3.5");
        Assert.Equal(-30, Find<OptionsUI>("Options").musicSlider.value);
        Assert.Equal(-80, Find<OptionsUI>("Options").sfxSlider.value);
        Find<OptionsUI>("Options").sfxMixer.GetFloat("Volume", out effects);
        Assert.Equal(-80, effects);
    }

    [Fact]
    public void J11_delete_wipes_the_save_but_no_ads_and_reloads_the_game()
    {
        ToCareer();
        Run("wait 0.5");
        PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
        PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, 9);
        // The Events and Console objects are kept so the test can check that Delete destroys them;
        // a destroyed Unity object converts to false.
        GameObject oldEvents = GameObject.Find("Events");
        GameObject oldConsole = GameObject.Find("Console");
        // Delete reloads MainMenu with a fresh save of 5000 coins, level 0 and the intro due
        // again. No-ads survives the wipe.
        Run("click Career/Options", "click Options/Panel/Delete", "wait 0.1");
        Assert.Equal(new[] { "MainMenu" }, Engine.LoadedScenes);
        Assert.Equal(5000, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds));
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel));
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsManager.IntroMessage));
        Assert.False(oldEvents);
        Assert.False(oldConsole);
        Assert.True(GameObject.Find("Events"));
        // After the reload exactly one GameManager and one AnnouncerVoiceManager exist.
        Assert.Single(GameObject.FindObjectsOfType<GameManager>());
        Assert.Single(GameObject.FindObjectsOfType<AnnouncerVoiceManager>());
        Run("click Menu/Play");
        Assert.Equal(new[] { "IntroMessage" }, Engine.LoadedScenes);

        // A second Delete in the same run leaves one Events and one Console object too.
        Run("click Intro/Go", "wait 0.1", "click Career/Options", "click Options/Panel/Delete", "wait 0.1");
        Assert.Single(GameObject.FindObjectsOfType<EventsManager>());
        Assert.Single(GameObject.FindObjectsOfType<CustomConsole>());
    }

    [Fact]
    public void J12_the_badge_follows_the_level_and_a_new_one_fades_in_once()
    {
        // Level 17 maps to badge id 2. Since that badge is new, newBadge shows allBadges[2], and
        // after 2.5 s it is fully opaque and the old badge is hidden.
        PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, 17);
        ToCareer();
        BadgePanel panel = Find<BadgePanel>("Badge");
        Assert.Equal("Level: 17", TextAt("Badge/Level"));
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefsManager.CurrentBadgeId));
        Assert.True(panel.newBadge.gameObject.activeSelf);
        Assert.Same(panel.allBadges[2], panel.newBadge.overrideSprite);
        Run("wait 2.5");
        Assert.Equal(1, panel.newBadge.GetComponent<CanvasGroup>().alpha);
        Assert.False(panel.badge.gameObject.activeSelf);

        // Past the last badge the index is clamped; the same badge next time does not fade again.
        PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, 100);
        PlayerPrefs.SetInt(PlayerPrefsManager.CurrentBadgeId, 12);
        PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
        Program.Boot(dataPath);
        Run("click Menu/Play", "wait 0.1");
        panel = Find<BadgePanel>("Badge");
        Assert.False(panel.newBadge.gameObject.activeSelf);
        Assert.Same(panel.allBadges[3], panel.badge.overrideSprite);
    }

    [Fact]
    public void J12_share_writes_the_badge_picture_and_hands_it_to_the_share_sheet()
    {
        ToCareer();
        Run("click Badge/Share");
        // The shared picture is written into dataPath; the bytes 0xFF 0xD8 are the JPEG
        // start-of-image marker.
        string file = Path.Combine(dataPath, "CurrentLevel.jpg");
        byte[] jpg = File.ReadAllBytes(file);
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { jpg[0], jpg[1] });
        // With no level completed the message says level 0, and the log names the file path and
        // reports that the file exists.
        Assert.Contains(logs, l => l.Contains("I'm currently level 0") && l.Contains(file) && l.Contains("exists"));
    }
}
