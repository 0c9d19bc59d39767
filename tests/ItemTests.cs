// J22–J29: items, hazards, turrets, the tutorial, the bonus level and the scene helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Keys = PlayerPrefsManager.Consumables;
using On = RandomTimedDestroy.StartTimerOn;

public class ItemTests : GameTest
{
    static DroppedItem[] Drops => ContainersManager.TempObjects.GetComponentsInChildren<DroppedItem>();

    void InLevel(int levelsDone)
    {
        ToLevel(levelsDone);
        SpawnersManager.instance.stopAllSpawners();
    }

    void Until(Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++)
            Run("wait 0.05");
        Assert.True(done());
    }

    [Fact]
    public void J22_drops_roll_their_kind_and_are_picked_up_or_blink_out()
    {
        PlayerPrefs.SetString(PlayerPrefsManager.Guns.equipedGuns, "1");
        InLevel(1);
        Vector2 at = Player.transform.position;
        var drops = DropsManager.instance;
        drops.Drop(at, 1e6f, 100, 0, 0, 0);
        drops.Drop(at, 0.01f, 100, 0, 0, 0);
        drops.Drop(at, 1, 0, 100, 0, 0);
        drops.Drop(at, 1, 0, 0, 100, 0);
        drops.Drop(at, 1, 0, 0, 0, 100);
        drops.Drop(at, 1, 0, 0, 0, 0);
        drops.Drop(new Vector2(8, 5), 0.01f, 100, 0, 0, 0, 4);
        DroppedItem[] items = Drops;
        Assert.Equal(6, items.Length);
        Assert.IsType<Gift>(items[0]);
        Assert.IsType<Cash>(items[1]);
        var consumable = Assert.IsType<DroppedConsumable>(items[2]);
        var shield = (Shield)Field(Assert.IsType<DroppedShield>(items[3]), "shield");
        Assert.Equal(1, Assert.IsType<DroppedGun>(items[4]).gun.gunID);

        Run("wait 0.1");
        var player = Player.GetComponent<PlayerController>();
        Assert.Equal(1, LevelManager.instance.giftsDropped);
        Assert.Equal(10, LevelManager.instance.cashDropped);
        Assert.Equal(1, PlayerPrefs.GetInt(consumable.getPlayerPrefsName()));
        Assert.Equal("1", TextAt(consumable.consumableName + "/Count"));
        Assert.Equal(1, player.CurrentGun.gunID);
        Assert.Equal(shield.GetType(), player.CurrentShield.GetType());
        Assert.True(items[0].transform.position.y > at.y + 0.1f);
        Run("wait 0.8");
        Assert.All(items.Take(5), i => Assert.False(i));

        var left = items[5].GetComponent<SpriteRenderer>();
        Assert.True(left.enabled);
        Run("wait 0.2");
        Assert.False(left.enabled);
        Run("wait 3.5");
        Assert.False(items[5]);
        NoExceptions();
    }

    [Fact]
    public void J23_globe_and_area_shields_hurt_monsters_and_follow_the_player()
    {
        InLevel(1);
        var pickups = (GameObject[])Field(DropsManager.instance, "shieldsList");
        var player = Player.GetComponent<PlayerController>();
        Player.transform.position = new Vector3(-3, 2, 0);
        Object.Instantiate(pickups[0], Player.transform.position, Quaternion.identity);
        Run("wait 0.1");
        var globeShield = Assert.IsType<GlobeShield>(player.CurrentShield);
        Assert.Equal(Player.transform.position, globeShield.transform.position);
        ShieldGlobeBase[] globes = globeShield.GetComponentsInChildren<ShieldGlobeBase>();
        Assert.Equal(3, globes.Length);

        // One globe kills a monster and is spent; the other two sweep past the next monster, 200 each.
        Monster first = MonsterAt(globes[0].transform.position);
        Run("wait 0.05");
        Assert.False(first.myHealth.IsAlive());
        Monster second = MonsterAt(globes[0].transform.position, 1000);
        Run("wait 0.05");
        Assert.Equal(1000, second.myHealth.currentHealth);
        Run("wait 2");
        Assert.Equal(600, second.myHealth.currentHealth);
        Assert.Empty(globeShield.GetComponentsInChildren<ShieldGlobeBase>());

        Object.Instantiate(pickups[1], Player.transform.position, Quaternion.identity);
        Run("wait 0.05");
        float equipped = Time.time;
        var area = Assert.IsType<AreaShield>(player.CurrentShield);
        Assert.False(globeShield);
        Monster third = MonsterAt(Player.transform.position + new Vector3(1.2f, 0, 0), 1000);
        Run("wait 0.05", "touch 1 400 500", "touch 1 500 500", "wait 0.5", "untouch 1");
        Assert.False(third.myHealth.IsAlive());
        Assert.Equal(Player.transform.position, area.transform.position);
        var look = area.GetComponent<SpriteRenderer>();
        Until(() => !look.enabled);
        Assert.InRange(Time.time - equipped, 3.9f, 4.1f);
        Until(() => !area);
        Assert.InRange(Time.time - equipped, 5.9f, 6.3f);
        NoExceptions();
    }

    [Fact]
    public void J24_consumables_spend_stock_and_strike_or_heal()
    {
        foreach (string key in new[] { Keys.airStrike, Keys.blast, Keys.grenade, Keys.healthPack })
            PlayerPrefs.SetInt(key, 1);
        InLevel(1);
        // Mistake: paused.
        Run("click HUD/Pause", "drag Grenade 1500 540", "click PauseMenu/Resume");
        Assert.Equal(1, PlayerPrefs.GetInt(Keys.grenade));

        Vector3 target = Camera.main.ScreenToWorldPoint(new Vector2(1500, 540));
        target.z = 0;
        Monster near = MonsterAt(target + Vector3.right, 1000);
        Monster far = MonsterAt(target + 1.7f * Vector3.right, 1000);
        Run("drag Blast 1500 540", "wait 0.6");
        Assert.Equal("0", TextAt("Blast/Count"));
        Assert.Equal(900, near.myHealth.currentHealth);
        Assert.InRange(far.myHealth.currentHealth, 960, 990);

        // The second grenade: mistake, none left.
        float farHealth = far.myHealth.currentHealth;
        Run("drag Grenade 1500 540", "drag Grenade 1500 540");
        Assert.Equal("0", TextAt("Grenade/Count"));
        Assert.Equal(800, near.myHealth.currentHealth);
        Assert.Equal(farHealth - 100, far.myHealth.currentHealth);
        Assert.Single(logs, l => l.StartsWith("Launching Granade"));

        Run("wait 1.1", "drag AirStrike 1500 540", "wait 0.9");
        Assert.Equal("0", TextAt("AirStrike/Count"));
        float[] bombs = Engine.LiveObjects().Where(o => o.name == "GrenadeFX(Clone)").Select(o => o.transform.position.x).ToArray();
        Assert.Equal(5, bombs.Length);
        Assert.Equal(bombs.OrderBy(x => x), bombs);
        Assert.False(near.myHealth.IsAlive() || far.myHealth.IsAlive());

        // Mistake: full life; then hurt and healed; then hurt with none left.
        var life = Player.GetComponent<PlayerLife>();
        Run("click HealthPack");
        Assert.Equal(1, PlayerPrefs.GetInt(Keys.healthPack));
        life.takeDamage(1);
        Run("click HealthPack");
        Assert.Equal(3, life.currentLifes);
        Assert.Equal("0", TextAt("HealthPack/Count"));
        Assert.True(Find<AudioSource>("HealthPack").isPlaying);
        Run("wait 1.1");
        life.takeDamage(1);
        Run("click HealthPack");
        Assert.Equal(2, life.currentLifes);
        NoExceptions();
    }

    [Fact]
    public void J25_the_mine_hurts_all_around_and_the_pit_takes_monsters_without_score()
    {
        InLevel(1);
        var mine = GameObject.Find("Mine");
        Monster nearMine = MonsterAt(new Vector3(4, -0.5f, 0), 100);
        Player.transform.position = new Vector3(2, -2, 0);
        Run("wait 0.1", "touch 1 400 500", "touch 1 500 500");
        Until(() => !mine);
        Run("untouch 1");
        Assert.Equal(2, Player.GetComponent<PlayerLife>().currentLifes);
        Assert.False(nearMine.myHealth.IsAlive());
        Assert.Equal("0010", TextAt("HUD/Score"));

        // A monster walking at the player across the pit falls in; it was the last one.
        Player.transform.position = new Vector3(-6.6f, 1.5f, 0);
        Monster fallen = MonsterAt(new Vector3(-1.4f, 4.5f, 0), 50, 100);
        SpawnersManager.instance.allSpawnersDone = true;
        fallen.startMotion();
        Run("wait 2");
        Assert.False(fallen.myHealth.IsAlive() || fallen.enabled || fallen.GetComponent<Collider2D>().enabled);
        Assert.Single(GameObject.Find("Pit").transform.GetComponentsInChildren<PitArea>(), a => !a.GetComponent<Collider2D>().enabled);
        Assert.Equal(0, SpawnersManager.instance.monstersAlive);
        Assert.Equal("0010", TextAt("HUD/Score"));
        Assert.Empty(Drops);
        Assert.Contains("Level complete", logs);
        NoExceptions();
    }

    [Fact]
    public void J26_turrets_fire_in_cycles_and_stop_at_results()
    {
        InLevel(1);
        Monster target = MonsterAt(new Vector3(-6, -4, 0), 1000);
        Run("wait 2.4");
        float hurt = 1000 - target.myHealth.currentHealth;
        Assert.True(hurt > 0 && hurt % 50 == 0, "hurt " + hurt);
        target.TakeDamage(10000);
        Player.transform.position = new Vector3(-6, -4, 0);
        Run("wait 2.4");
        Assert.Equal(2, Player.GetComponent<PlayerLife>().currentLifes);
        Run("click HUD/Pause", "click PauseMenu/Results", "wait 4");
        int fired = Engine.Sounds.FindAll(c => c.name == "AutoGunFire").Count;
        Run("wait 3");
        Assert.Equal(fired, Engine.Sounds.FindAll(c => c.name == "AutoGunFire").Count);

        InLevel(2);
        var beam = Find<InitBullet>("AutoLaser");
        var loop = Find<AudioSource>("AutoLaser");
        Monster lasered = MonsterAt(new Vector3(5, 3, 0), 1000);
        Until(() => !beam.isBullet);
        float health = lasered.myHealth.currentHealth;
        Assert.False(loop.isPlaying);
        Until(() => beam.isBullet);
        Assert.True(loop.isPlaying && Find<LineRenderer>("AutoLaser/Beam").enabled);
        Until(() => !beam.isBullet);
        Assert.InRange(health - lasered.myHealth.currentHealth, 130, 170);
        Until(() => beam.isBullet);
        Run("click HUD/Pause", "click PauseMenu/Results", "wait 4");
        Assert.False(beam.isBullet || loop.isPlaying);
        health = lasered.myHealth.currentHealth;
        Run("wait 3.5");
        Assert.False(beam.isBullet);
        Assert.Equal(health, lasered.myHealth.currentHealth);
        NoExceptions();
    }

    [Fact]
    public void J27_the_tutorial_leads_window_by_window_to_the_spawners()
    {
        ToLevel(0);
        List<Spawner> spawners = SpawnersManager.instance.allSpawners;
        Assert.Equal("1", TextAt("AirStrike/Count"));
        Assert.True(GameObject.Find("Tutorial/Move") && GameObject.Find("Tutorial/Shoot"));
        Assert.All(spawners, s => Assert.False(s.enabled));
        Run("click Tutorial/Move/OK", "wait 0.6");
        Assert.Null(GameObject.Find("Tutorial/Consumables"));
        Run("click Tutorial/Shoot/OK", "wait 1.6");
        Assert.True(GameObject.Find("Tutorial/Consumables"));
        Assert.Null(GameObject.Find("Tutorial/Pause"));
        Run("drag AirStrike 1500 540", "wait 0.6");
        Assert.Null(GameObject.Find("Tutorial/Consumables"));
        Run("click Tutorial/Pause/OK", "wait 0.6");
        Assert.True(GameObject.Find("Tutorial/Objectives"));
        Assert.All(spawners, s => Assert.False(s.enabled));
        Run("click Tutorial/Objectives/OK", "wait 0.6");
        Assert.All(spawners, s => Assert.True(s.enabled));

        Assert.Null(GameObject.Find("Tutorial/Doors"));
        FinishDoorsManager.instance.enableDoors();
        Assert.True(GameObject.Find("Tutorial/Doors"));
        Run("click Tutorial/Doors/OK");
        FinishDoorsManager.instance.enableDoors();
        Assert.Null(GameObject.Find("Tutorial/Doors"));
        NoExceptions();
    }

    /// <summary>
    /// A returning player with 4 levels done presses Go: the bonus level, the frame after it loads.
    /// </summary>
    void ToBonus()
    {
        Returning(4);
        Run("click Menu/Play", "click Career/Go");
        for (int i = 0; i < 300 && !Engine.LoadedScenes.Contains("Bonus"); i++)
            Run("wait 0.02");
        Run("wait 0.02");
    }

    [Fact]
    public void J28_the_bonus_level_counts_drops_gifts_and_opens_its_doors()
    {
        ToBonus();
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsManager.BonusLevelCompleted));
        Assert.Equal(10, Drops.Length);
        GameObject[] doors = FinishDoorsManager.instance.finishDoors;
        Assert.Equal(3, doors.Count(d => d.activeSelf));

        Player.transform.position = doors.First(d => d.activeSelf && !d.GetComponent<FinishTrigger>().displayResults).transform.position;
        Run("wait 5");
        Assert.Equal(new[] { "BaseLevel", "Level2" }, Engine.LoadedScenes);
        Assert.Equal(4, PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel));
        NoExceptions();
    }

    [Fact]
    public void J29_the_bonus_doors_lights_blink_and_its_gifts_pulse()
    {
        ToBonus();
        GameObject door = FinishDoorsManager.instance.finishDoors.First(d => d.activeSelf);
        GameObject light = (GameObject)Field(door.GetComponent<Blinker>(), "lightObject");
        Transform gift = Drops[0].transform;
        var lit = new List<bool> { light.activeSelf };
        var scales = new List<float>();
        for (int i = 0; i < 40; i++)
        {
            Run("wait 0.02");
            scales.Add(gift.localScale.x);
        }
        foreach (string wait in new[] { "0.3", "0.5", "restart", "0.4", "0.2" })
        {
            if (wait == "restart")
            {
                door.SetActive(false);
                door.SetActive(true);
            }
            else
                Run("wait " + wait);
            lit.Add(light.activeSelf);
        }
        Assert.Equal(new[] { true, false, true, true, true, false }, lit);
        Assert.InRange(scales.Min(), 1, 1.02f);
        Assert.InRange(scales.Max(), 1.18f, 1.2001f);
        Assert.Contains(Enumerable.Range(1, 39), i => scales[i] < scales[i - 1]);
        NoExceptions();
    }

    [Fact]
    public void J29_the_career_menu_plays_music_sizes_rows_places_the_guns_bar_and_fades_the_popup_in()
    {
        Returning(0);
        PlayerPrefs.SetInt(PlayerPrefsManager.Guns.lastUnlockedGunID, 1);
        // The main menu's music plays a clip of its list; with no clips nothing plays.
        var silent = new GameObject("Silent").AddComponent<AudioSource>();
        silent.gameObject.AddComponent<PlayRandomClip>();
        Run("wait 0.05");
        var music = Find<PlayRandomClip>("Music");
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        Assert.Same(music.clips[0], music.GetComponent<AudioSource>().clip);
        Assert.False(silent.isPlaying);

        Run("click Menu/Play", "wait 0.02");
        // The guns bar is placed again on the next frames, then left to the player.
        Scrollbar guns = Find<Scrollbar>("Career/Guns");
        var values = new List<float>();
        foreach (string wait in new[] { "0.03", "0.02" })
        {
            guns.value = 0.2f;
            Run("wait " + wait);
            values.Add(guns.value);
        }
        Assert.Equal(0.6333f, values[0], 3);
        Assert.Equal(0.2f, values[1]);
        Assert.All(GameObject.Find("Shop").transform.GetComponentsInChildren<LayoutElement>(), row =>
        {
            Assert.Equal(480, row.preferredWidth, 3);
            Assert.Equal(216, row.preferredHeight, 3);
        });

        // Too few guns equipped: the warning popup fades in, each time it shows.
        Run("click Career/Go", "wait 0.2");
        CanvasGroup popup = Find<CanvasGroup>("Career/Popup");
        Assert.InRange(popup.alpha, 0.3f, 0.5f);
        Run("wait 0.6");
        Assert.Equal(1, popup.alpha);
        Run("click Career/Popup/Close", "click Career/Go");
        Assert.InRange(popup.alpha, 0, 0.05f);
        NoExceptions();
    }

    [Fact]
    public void J29_a_level_swaps_its_loading_dots_hides_spawner_bounds_lays_decor_and_fills_health_bars()
    {
        Returning(1);
        Run("click Menu/Play", "click Career/Go", "wait 0.05");
        Text loading = Find<Text>("Loading/Panel/Text");
        var texts = new List<string> { loading.text };
        foreach (string wait in new[] { "0.15", "0.2", "0.3", "0.3" })
        {
            Run("wait " + wait);
            texts.Add(loading.text);
        }
        Assert.Equal(new[] { "Loading.", "Loading.", "Loading..", "Loading...", "Loading." }, texts);
        // A text with no strings to swap is left as it is.
        var still = new GameObject("Still").AddComponent<Text>();
        still.text = "Still";
        still.gameObject.AddComponent<TextSwapper>();
        // Without a SpriteRenderer both pickers leave; with no sprites the sprite stays.
        var bare = new GameObject("Bare");
        bare.AddComponent<RandomFlip>().flipY = true;
        SetField(bare.AddComponent<RandomSprite>(), "sprites", new[] { Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero) });
        var kept = new GameObject("Kept").AddComponent<SpriteRenderer>();
        Sprite own = kept.sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
        kept.gameObject.AddComponent<RandomSprite>();
        Run("wait 3");
        Assert.Contains("Level1", Engine.LoadedScenes);
        Assert.Equal("Still", still.text);
        Assert.Null(still.GetComponent<TextSwapper>());
        Assert.Same(own, kept.sprite);

        Assert.All(GameObject.Find("SpawnersManager").transform.GetComponentsInChildren<DisableChildRenderers>(), bounds =>
            Assert.All(bounds.GetComponentsInChildren<SpriteRenderer>(), r => Assert.False(r.enabled)));

        Assert.Null(GameObject.Find("DecorLine"));
        SinForward[] decor = ContainersManager.TempObjects.GetComponentsInChildren<SinForward>();
        Assert.Equal(5, decor.Length);
        Vector3[] origins = decor.Select(d => (Vector3)Field(d, "origin")).ToArray();
        Assert.All(origins, o => Assert.True(Math.Abs(o.x) <= 6 && Math.Abs(o.y + 7) <= 0.3f));
        SpriteRenderer[] looks = decor.Select(d => d.GetComponent<SpriteRenderer>()).ToArray();
        Assert.Equal(new[] { "Decor1", "Decor2" }, looks.Select(r => r.sprite.name).Distinct().OrderBy(n => n));
        Assert.Equal(2, looks.Select(r => r.flipX).Distinct().Count());
        // It sways along its up, up to forwardDistance from where it was put.
        float widest = 0;
        for (int i = 0; i < 200; i++)
        {
            Run("wait 0.02");
            Vector3 off = decor[0].transform.position - origins[0];
            Assert.Equal(0, off.x, 4);
            widest = Math.Max(widest, Math.Abs(off.y));
        }
        Assert.InRange(widest, 0.199f, 0.20001f);

        // A monster's bar fills to its share of health, in the gradient's colour, and stops at empty.
        SpawnersManager.instance.stopAllSpawners();
        Monster monster = MonsterAt(new Vector3(5, 5, 0));
        Image bar = monster.myHealth.healthBar.GetComponent<Image>();
        monster.TakeDamage(30, false);
        Assert.Equal(0.4f, bar.fillAmount, 4);
        Assert.Equal(1, bar.color.r, 4);
        Assert.Equal(0.4f, bar.color.g, 4);
        monster.TakeDamage(100);
        Assert.Equal(0, bar.fillAmount);
        NoExceptions();
    }

    static GameObject Timed(float min, float max, bool particles, bool audio, bool disableOnly, On on, float clip = 0)
    {
        var prefab = Engine.MakePrefab("Timed" + on);
        if (particles)
            prefab.AddComponent<ParticleSystem>().duration = 0.5f;
        if (audio)
            prefab.AddComponent<AudioSource>().clip = AudioClip.Create("Clip", (int)(clip * 1000), 1, 1000, false);
        prefab.AddComponent<RandomTimedDestroy>().Init(min, max, particles, audio, disableOnly, on);
        return Object.Instantiate(prefab);
    }

    [Fact]
    public void J29_RandomTimedDestroy_start_and_end_modes()
    {
        GameObject awake = Timed(0.35f, 0.35f, false, false, false, On.Awake);
        GameObject start = Timed(0.5f, 0.6f, false, false, false, On.Start);
        GameObject particles = Timed(5, 5, true, false, false, On.Start);
        GameObject both = Timed(0, 0, true, true, false, On.Start, 1);
        both.GetComponent<AudioSource>().Play();
        GameObject call = Timed(0, 0, false, true, false, On.Call, 0.3f);
        GameObject flash = Timed(0.1f, 0.1f, false, false, true, On.Enable);
        // Added at run time, then set up: Awake has run already, the new settings still hold.
        GameObject late = new GameObject("Late");
        late.AddComponent<RandomTimedDestroy>().Init(0.35f, 0.35f, false, false, false, On.Awake);
        GameObject lateCall = new GameObject("LateCall");
        lateCall.AddComponent<RandomTimedDestroy>().Init(0, 0, false, false, false, On.Call);

        Run("wait 0.25");
        Assert.True(awake && start && particles && both && call && flash && late && lateCall);
        Assert.False(flash.activeSelf);
        flash.SetActive(true);
        Run("wait 0.05");
        Assert.True(awake && flash.activeSelf);
        Run("wait 0.15");
        Assert.False(awake || flash.activeSelf || late);
        Assert.True(lateCall);
        Assert.True(start && particles && flash);
        Run("wait 0.25");
        Assert.False(start || particles);
        Assert.True(both && call);
        call.GetComponent<AudioSource>().Play();
        call.GetComponent<RandomTimedDestroy>().startTimer();
        Run("wait 0.2");
        Assert.True(both && call);
        Run("wait 0.3");
        Assert.False(both || call);
        NoExceptions();
    }
}
