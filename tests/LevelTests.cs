// J13–J21: a level, played through the host's commands, and the rules it rests on.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Looks up every Monster under the monsters container on each access, so lengths and indices
    /// reflect the scene at the moment of reading. Tests that care only about living monsters
    /// filter by IsAlive themselves.
    /// </summary>
    static Monster[] Monsters
    {
        get { return ContainersManager.Monsters.GetComponentsInChildren<Monster>(); }
    }

    /// <summary>
    /// A monster put onto the player at offset.
    /// </summary>
    Monster Touching(Vector3 offset)
    {
        // The short wait after placing the monster gives the game time to register the contact
        // before the caller checks lives, sounds or blinking.
        Monster monster = MonsterAt(Player.transform.position + offset);
        Run("wait 0.05");
        return monster;
    }

    [Fact]
    public void J13_a_level_starts_behind_the_loading_panel_with_the_saved_gun()
    {
        // Stores gun id 1 as the equipped gun, so the level must spawn the Rifle rather than a
        // default one; the gun's name, scene path and HUD sprite are checked below.
        PlayerPrefs.SetInt(PlayerPrefsManager.Guns.equipedGun, 1);
        Returning(1);
        // Seeds Unity's generator so that any randomness drawn while the level starts repeats from
        // run to run.
        UnityEngine.Random.InitState(1);
        Run("click Menu/Play", "click Career/Go", "wait 0.1");
        Assert.True(GameObject.Find("Loading/Panel"));
        Assert.True(Find<AudioSource>("LevelManager").isPlaying);
        Assert.StartsWith("Song", Find<AudioSource>("LevelManager").clip.name);
        // Timeline traced: at 0.1 s the panel and a song are up, at 1.9 s only BaseLevel is
        // loaded, at 2.1 s Level1 has been added on top with the panel still shown, and by 4.1 s
        // the panel is gone.
        Run("wait 1.8");
        Assert.Equal(new[] { "BaseLevel" }, Engine.LoadedScenes);
        Run("wait 0.2");
        Assert.Equal(new[] { "BaseLevel", "Level1" }, Engine.LoadedScenes);
        Assert.True(GameObject.Find("Loading/Panel"));
        Run("wait 2");
        Assert.Null(GameObject.Find("Loading/Panel"));
        Assert.Contains("Showing joysticks", logs);
        Assert.True(LevelManager.instance.joystickController.GetStick(1).visible);

        Gun gun = Player.GetComponent<PlayerController>().CurrentGun;
        Assert.Equal("Rifle", gun.gunName);
        // The clone sits under the player's GunHolder, so the equipped gun is instantiated into
        // the player's hierarchy.
        Assert.Equal("Container_Player/Player/GunHolder/Rifle(Clone)", Program.Path(gun.transform));
        Assert.Same(GunsList.instance.getGunByID(1).gunShop, Find<Image>("HUD/Weapon").overrideSprite);
        Assert.Equal("AfterShop", Find<AudioSource>("Announcer").clip.name);
        NoExceptions();
    }

    [Fact]
    public void J14_the_left_stick_moves_the_player_and_the_right_one_turns_him_and_fires()
    {
        ToLevel(1);
        // A 100 px rightward drag of touch 1 held for one second must carry the player to an x
        // between 2 and 8 while y stays near zero.
        Run("touch 1 400 500", "touch 1 500 500", "wait 1");
        Assert.InRange(Player.transform.position.x, 2, 8);
        Assert.InRange(Player.transform.position.y, -0.1f, 0.1f);
        // Touch 2 first lands at (1400, 500) and then moves 100 px up, so aiming is relative to
        // that first point; the player must face world up and a fired bullet must already be above
        // y = 1.
        Run("untouch 1", "touch 2 1400 500", "touch 2 1400 600", "wait 0.5");
        Assert.Equal(0f, (Vector3.up - Player.transform.up).magnitude, 3);
        Assert.Contains(Find<Transform>("PoolsManager/Bullet").GetComponentsInChildren<Bullet>(), b => b.transform.position.y > 1);
        // Moving the same touch to (1300, 500) points left of its first point, and within 0.1 s
        // the player faces -x.
        Run("touch 2 1300 500", "wait 0.1");
        Assert.Equal(0f, (new Vector3(-1, 0, 0) - Player.transform.up).magnitude, 3);
    }

    [Fact]
    public void J15_pistol_bullets_come_from_the_pool_and_hurt_by_the_gun_level()
    {
        // Sets gun "0" to level 2 before the level loads, so the pistol's damage is read at that
        // level.
        PlayerPrefs.SetInt("0" + PlayerPrefsManager.Guns.levelExtension, 2);
        ToLevel(1);
        SpawnersManager.instance.stopAllSpawners();
        Monster monster = MonsterAt(new Vector3(0, 3, 0), 120);
        Run("touch 2 1400 500", "touch 2 1400 600");
        Gun gun = Player.GetComponent<PlayerController>().CurrentGun;
        Assert.True(((GameObject)Field(gun, "muzzleFlash")).activeSelf);
        Assert.Equal("PistolFire", Engine.Sounds[Engine.Sounds.Count - 1].name);
        Assert.True((float)Field(Camera.main.GetComponent<CameraPan>(), "shake") > 0);
        Run("wait 0.25");
        // One hit within 0.25 s at 25 per level: 120 - 25 * 2 = 70 health left.
        Assert.Equal(120 - 25 * 2, monster.myHealth.currentHealth);
        Assert.Contains(ContainersManager.TempObjects.GetComponentsInChildren<Transform>(), t => t.name == "BloodBurst(Clone)");
        Run("wait 1", "untouch 2", "wait 0.1");
        // About 1.35 s of holding fire must give between 4 and 6 pistol shots, and once the stick
        // is let go all 20 bullets are back under the pool.
        Assert.InRange(Engine.Sounds.FindAll(c => c.name == "PistolFire").Count, 4, 6);
        Assert.Equal(20, Find<Transform>("PoolsManager/Bullet").childCount);
    }

    [Fact]
    public void J15_the_laser_beams_damage_per_second_until_the_stick_is_let_go()
    {
        PlayerPrefs.SetInt(PlayerPrefsManager.Guns.equipedGun, 2);
        ToLevel(1);
        SpawnersManager.instance.stopAllSpawners();
        // A 1000-health target makes one second of beam damage measurable without killing it.
        Monster monster = MonsterAt(new Vector3(0, 3, 0), 1000);
        Gun_Gunmaker laser = (Gun_Gunmaker)Player.GetComponent<PlayerController>().CurrentGun;
        Run("touch 2 1400 500", "touch 2 1400 600", "wait 1");
        Assert.True(laser.bullet.isBullet);
        Assert.True(laser.GetComponent<AudioSource>().isPlaying);
        Assert.True(laser.GetComponentsInChildren<LineRenderer>()[0].enabled);
        // One second of beam must remove 80 to 120 health, so the damage is spread over time
        // rather than dealt in one hit.
        Assert.InRange(monster.myHealth.currentHealth, 880, 920);
        Run("untouch 2", "wait 0.1");
        // Health is sampled 0.1 s after release, so a frame of beam still running cannot be
        // counted; the 0.5 s that follows must leave it unchanged.
        float health = monster.myHealth.currentHealth;
        Run("wait 0.5");
        Assert.False(laser.bullet.isBullet);
        Assert.False(laser.GetComponent<AudioSource>().isPlaying);
        Assert.False(laser.GetComponentsInChildren<LineRenderer>()[0].enabled);
        Assert.Equal(health, monster.myHealth.currentHealth);
    }

    [Fact]
    public void J16_spawned_monsters_walk_at_the_player_die_for_score_and_the_last_one_completes_the_level()
    {
        ToLevel(21);
        Run("wait 1");
        Assert.InRange(Monsters.Length, 1, 2);
        // Level 21 scales monster health: 50 * 1.5 = 75 maximum.
        Assert.Equal(50 * 1.5f, Monsters[0].myHealth.maxHealth, 3);
        float before = Monsters[0].transform.position.magnitude;
        Run("wait 0.5");
        Assert.True(Monsters[0].transform.position.magnitude < before);
        // A hit must freeze the monster's animator, shown by an animation speed of 0.
        Monsters[0].TakeDamage(10);
        Assert.Equal(0, Monsters[0].anim.speed);

        Run("wait 1.5");
        int kills = 0;
        // Kills every monster alive at this moment and counts only those, because monsters lost
        // elsewhere earn no score.
        foreach (Monster m in Monsters.Where(m => m.myHealth.IsAlive()))
        {
            m.TakeDamage(1000);
            kills++;
        }
        Run("wait 1");
        Assert.Contains("All Spawners completed", logs);
        // The count of five includes dead monsters still under the container.
        Assert.Equal(5, Monsters.Length);
        // Skip(1) leaves exactly one monster alive, so the level must not be complete yet.
        foreach (Monster m in Monsters.Where(m => m.myHealth.IsAlive()).Skip(1))
        {
            m.TakeDamage(1000);
            kills++;
        }
        // Level1's pit may take some, for no score.
        Assert.InRange(kills, 2, 4);
        // Each kill is worth 10, shown with four digits; for example 3 kills give "0030", and the
        // last kill adds 10 more.
        Assert.Equal((kills * 10).ToString("0000"), TextAt("HUD/Score"));
        Assert.DoesNotContain("Level complete", logs);
        Monsters.Single(m => m.myHealth.IsAlive()).TakeDamage(1000);
        Assert.Equal((kills * 10 + 10).ToString("0000"), TextAt("HUD/Score"));
        Assert.Contains("Level complete", logs);
    }

    [Fact]
    public void J17_a_touch_costs_a_life_and_the_last_one_ends_the_level()
    {
        ToLevel(1);
        PlayerLife life = Player.GetComponent<PlayerLife>();
        // Three lives to start: one touch leaves 2 and a health fill of 2/3.
        Touching(new Vector3(0, 0.5f, 0));
        Assert.Equal(2, life.currentLifes);
        Assert.Equal(2f / 3, Find<Image>("HUD/Health").fillAmount, 3);
        Assert.Equal("Hurt", Engine.Sounds[Engine.Sounds.Count - 1].name);
        Assert.True((bool)Field(life, "blinking"));
        // An immediate second touch costs nothing while the player is blinking.
        Touching(new Vector3(0, -0.5f, 0));
        Assert.Equal(2, life.currentLifes);

        Run("wait 1");
        // After the second, longer wait a touch costs a life again.
        Touching(new Vector3(0.5f, 0, 0));
        Assert.Equal(1, life.currentLifes);
        Run("wait 1.1");
        // Takes a live monster before the fatal touch so the test can see it switched off by the
        // player's death.
        Monster walking = Monsters.First(m => m.enabled);
        Touching(new Vector3(-0.5f, 0, 0));
        Assert.Equal(0, life.currentLifes);
        // A destroyed Unity object converts to false, so PlayerLife must be gone, and Player now
        // resolves to the dead body.
        Assert.False(life);
        Assert.Equal("DeadBody(Clone)", Player.name);
        Assert.True(GameObject.Find("DeadImage"));
        Assert.False(walking.enabled);
        Assert.All(SpawnersManager.instance.allSpawners, s => Assert.False(s.enabled));
        // The results panel must not be up 2.5 s after death but must be up by 5.5 s, with the
        // death image removed.
        Run("wait 2.5");
        Assert.Null(GameObject.Find("Results/Panel"));
        Run("wait 3");
        Assert.True(GameObject.Find("Results/Panel"));
        Assert.Null(GameObject.Find("DeadImage"));
    }

    [Fact]
    public void J18_a_cleared_level_opens_the_doors_and_a_lead_on_door_loads_the_next_level()
    {
        ToLevel(0);
        // Both tutorial panels must be dismissed before the level runs normally.
        Run("click Tutorial/Move/OK", "click Tutorial/Shoot/OK");
        LevelManager.instance.addScore(30);
        LevelManager.instance.LevelComplete();
        // Completing level 0 records 1 as the last completed level.
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel));
        Assert.Equal(3, FinishDoorsManager.instance.finishDoors.Count(d => d.activeSelf));
        // Exactly one finish door stays shut, and the obstacle at the same index must be the only
        // one shown.
        int blocked = System.Array.FindIndex(FinishDoorsManager.instance.finishDoors, d => !d.activeSelf);
        Assert.True(FinishDoorsManager.instance.obstacleDoors[blocked].activeSelf);
        Assert.Equal(1, FinishDoorsManager.instance.obstacleDoors.Count(d => d.activeSelf));
        Assert.True(Find<AudioSource>("Doors").isPlaying);

        // Out by the open one of the top and bottom doors.
        bool up = blocked != 0;
        // The stick is dragged up (y 600) or down (y 400) for two seconds, then the next level is
        // given 1.5 s to load.
        Run("touch 1 400 500", up ? "touch 1 400 600" : "touch 1 400 400", "wait 2", "untouch 1", "wait 1.5");
        Assert.Equal(new[] { "BaseLevel", "Level1" }, Engine.LoadedScenes);
        Assert.Empty(Monsters);
        // Leaving upward puts the player at y = -4.9 in the next level, and leaving downward at
        // 4.9; the score of 30 carries over.
        Assert.Equal(up ? -4.9f : 4.9f, Player.transform.position.y, 3);
        Assert.Equal("0030", TextAt("HUD/Score"));
    }

    [Fact]
    public void J18_a_results_door_shows_the_results_and_a_test_level_makes_no_progress()
    {
        Returning(3);
        // With 3 recorded, finishing the test level must leave the last completed level at 3.
        Run("click Menu/Play", "click Career/TestLevel", "wait 4");
        LevelManager.instance.LevelComplete();
        Assert.Equal(3, PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel));
        Social.ShowLeaderboardUI();
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 3", logs);

        // Putting the player on an open door that shows results must disable his controller within
        // 0.1 s and bring up the panel while Level1 stays loaded.
        GameObject door = FinishDoorsManager.instance.finishDoors.First(d => d.activeSelf && d.GetComponent<FinishTrigger>().displayResults);
        Player.transform.position = door.transform.position;
        Run("wait 0.1");
        Assert.False(Player.GetComponent<PlayerController>().enabled);
        Run("wait 4");
        Assert.True(GameObject.Find("Results/Panel"));
        Assert.Contains("Level1", Engine.LoadedScenes);
    }

    [Fact]
    public void J19_results_count_up_and_pay_cash_and_score_as_coins()
    {
        ToLevel(1);
        // 40 points plus three energy at 30 each give a total of 130; cash shows as 100, and the
        // 318 bonus is added to the stored coins.
        LevelManager.instance.addScore(40);
        LevelManager.instance.cashDropped = 100;
        int coins = PlayerPrefs.GetInt(PlayerPrefsManager.Coins);
        Run("click HUD/Pause", "click PauseMenu/Results", "wait 6");
        Assert.Equal("100", TextAt("Results/Panel/Cash/Count"));
        Assert.Equal("3", TextAt("Results/Panel/Energy/Count"));
        Assert.Equal("130", TextAt("Results/Panel/TotalScore"));
        Assert.Equal("318", TextAt("Results/Panel/CashBonus"));
        Assert.Equal(coins + 318, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
        Assert.Equal(130, PlayerPrefs.GetInt(PlayerPrefsManager.TotalScore));
        Assert.True(Find<Button>("Results/Panel/Shop").interactable);
        Assert.Equal(1, Find<CanvasGroup>("Results/Panel/Shop").alpha);
        Social.ShowLeaderboardUI();
        Assert.Contains("Leaderboard LEADERBOARD_ID: 130", logs);
        // Results asked for again open the panel once (1.6 s), not once more for each earlier closing.
        Run("click HUD/Pause", "click PauseMenu/Results", "wait 2.5");
        // A second request shows the loading panel 2.5 s in, and it is gone by 6.5 s.
        Assert.True(GameObject.Find("Loading/Panel"));
        Run("wait 4");
        Assert.Null(GameObject.Find("Loading/Panel"));
        // In this case the shop button goes to CareerMenu.
        Run("click Results/Panel/Shop", "wait 0.1");
        Assert.Equal(new[] { "CareerMenu" }, Engine.LoadedScenes);
    }

    [Fact]
    public void J19_under_a_boost_cash_pays_double_and_gifts_roll_into_prizes()
    {
        ToLevel(1);
        // Marking a rewarded ad as just watched, with noAds off, doubles the cash: 100 shows as
        // 200.
        GameManager.instance.lastRewardedAdWatched = Time.time;
        PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 0);
        LevelManager.instance.cashDropped = 100;
        LevelManager.instance.giftsDropped = 12;
        int coins = PlayerPrefs.GetInt(PlayerPrefsManager.Coins);
        Run("click HUD/Pause", "click PauseMenu/Results", "wait 9");
        Assert.Equal("200", TextAt("Results/Panel/Cash/Count"));
        // The 12 gifts are split at random over five prize rows, so the test reads the counts
        // rather than assuming them.
        int[] counts = new[] { "Spatula", "Toaster", "Dvd", "Iron", "Microwave" }.Select(row => int.Parse(TextAt("Results/Panel/" + row + "/Count"))).ToArray();
        Assert.Equal(12, counts.Sum());
        // For example, 12 spatulas give 12 * 20 + 3 * 30 = 330 points; the coins then rise by 200
        // + (int)(3.3 * 168.167) = 200 + 554 = 754.
        int score = counts[0] * 20 + counts[1] * 40 + counts[2] * 60 + counts[3] * 120 + counts[4] * 300 + 3 * 30;
        Assert.Equal(score.ToString(), TextAt("Results/Panel/TotalScore"));
        Assert.Equal(coins + 200 + (int)(score / 100f * 168.167f), PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
        Run("click Results/Panel/Shop", "wait 0.1");
        // Under these settings the shop button loads AdScene instead of CareerMenu.
        Assert.Equal(new[] { "AdScene" }, Engine.LoadedScenes);
    }

    [Fact]
    public void J20_pause_freezes_the_game_and_its_menu_resumes_opens_options_or_ends_the_level()
    {
        ToLevel(1);
        Run("click HUD/Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameObject.Find("PauseMenu/Resume"));
        Vector3 at = Player.transform.position;
        // With time scale 0 a drag neither moves the player nor presses the stick.
        Run("touch 1 400 500", "touch 1 500 500", "wait 1");
        Assert.Equal(at, Player.transform.position);
        Assert.False(LevelManager.instance.joystickController.GetStick(0).Pressed());
        Run("click PauseMenu/Options");
        Assert.True(GameObject.Find("Options/Panel/Close"));
        Run("click Options/Panel/Close", "click PauseMenu/Resume", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("PauseMenu/Resume"));
        // Touch 1 is still held after resume, so the player moves again without a new touch.
        Assert.NotEqual(at, Player.transform.position);

        Run("untouch 1", "wait 1.5");
        Assert.NotEmpty(Monsters);
        // Asking for results from pause must stop every monster and every spawner before the panel
        // comes up.
        Run("click HUD/Pause", "click PauseMenu/Results");
        Assert.All(Monsters, m => Assert.False(m.enabled));
        Assert.All(SpawnersManager.instance.allSpawners, s => Assert.False(s.enabled));
        Run("wait 4");
        Assert.True(GameObject.Find("Results/Panel"));
    }

    [Fact]
    public void J21_the_camera_follows_the_player_within_the_map_and_shakes_on_fire()
    {
        ToLevel(1);
        Transform cam = Camera.main.transform;
        Run("touch 1 400 500", "touch 1 500 500", "wait 0.2");
        // After 0.2 s the camera has moved right but stays behind the player.
        Assert.InRange(cam.position.x, 0.01f, Player.transform.position.x - 0.01f);
        Run("wait 1.5");
        Assert.True(Player.transform.position.x > 5);
        // The camera stops at 20.48 / 2 - 5 * 1920 / 1080 = 10.24 - 8.889 ≈ 1.351, though the
        // player is beyond x = 5.
        Assert.Equal(20.48f / 2 - 5 * 1920f / 1080, cam.position.x, 3);
        Assert.Equal(-10, cam.position.z);
        Run("untouch 1", "wait 1");
        Vector3 still = cam.position;
        // Firing with the right stick moves the camera, which had been still.
        Run("touch 2 1400 500", "touch 2 1400 300", "wait 0.1");
        Assert.NotEqual(still, cam.position);
    }

    [Fact]
    public void Damage_clamps_and_kills_once()
    {
        ToLevel(1);
        SpawnersManager.instance.stopAllSpawners();
        // The monster starts with 50 health, and negative damage leaves it unchanged.
        Monster monster = MonsterAt(new Vector3(5, 5, 0));
        monster.TakeDamage(-20);
        Assert.Equal(50, monster.myHealth.currentHealth);
        monster.TakeDamage(30, false);
        Assert.Equal(20, monster.myHealth.currentHealth);
        // Damage past zero clamps at 0, and a second lethal hit must not add score again: 10 for
        // one kill.
        monster.TakeDamage(100);
        monster.TakeDamage(100);
        Assert.Equal(0, monster.myHealth.currentHealth);
        Assert.Equal(10, LevelManager.instance.getScore());
        Assert.False(monster.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void A_kill_voice_line_needs_10_kills_and_8_seconds_since_the_last()
    {
        ToLevel(1);
        SpawnersManager.instance.stopAllSpawners();
        AudioSource voice = Find<AudioSource>("PlayerVoice");
        // A kill at level start plays no voice line, but a second kill 4 s later plays "Action".
        LevelManager.instance.MonsterKilled();
        Assert.False(voice.isPlaying);
        Run("wait 4");
        LevelManager.instance.MonsterKilled();
        Assert.Equal("Action", voice.clip.name);
        Assert.True(voice.isPlaying);
        voice.Stop();
        // After 9 s, nine kills stay silent and the tenth plays the line again.
        Run("wait 9");
        for (int i = 0; i < 9; i++)
            LevelManager.instance.MonsterKilled();
        Assert.False(voice.isPlaying);
        LevelManager.instance.MonsterKilled();
        Assert.True(voice.isPlaying);
    }

    [Fact]
    public void Spawners_complete_only_together_and_new_monsters_reopen_the_level()
    {
        ToLevel(1);
        Run("wait 1");
        Assert.False(SpawnersManager.instance.allSpawnersDone);
        Spawner second = SpawnersManager.instance.allSpawners[1];
        // Setting amount to 0 completes this spawner within 0.1 s, but all spawners count as done
        // only once the others finish, within two more seconds.
        second.amount = 0;
        Run("wait 0.1");
        Assert.True(second.completed);
        Assert.False(SpawnersManager.instance.allSpawnersDone);
        Run("wait 2");
        Assert.True(SpawnersManager.instance.allSpawnersDone);

        // Adding a monster reopens the spawner, so killing every monster present cannot complete
        // the level until the new one has spawned and died.
        second.addMonsters(1);
        Assert.False(SpawnersManager.instance.allSpawnersDone);
        foreach (Monster m in Monsters)
            m.TakeDamage(1000);
        Assert.DoesNotContain("Level complete", logs);
        Run("wait 1");
        Assert.True(second.completed && SpawnersManager.instance.allSpawnersDone);
        foreach (Monster m in Monsters)
            m.TakeDamage(1000);
        Assert.Contains("Level complete", logs);
    }
}
