// J30: the calls the scripts offer, run on the engine stand-in as the game runs them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CallsTests : GameTest
{
    [Fact]
    public void GunsList_keeps_the_equipped_ids_and_finds_guns_by_id()
    {
        ToCareer();
        GunsList.addEquipedGun(3);
        GunsList.addEquipedGun(5);
        GunsList.addEquipedGun(3);
        Assert.Equal("3,5,3", PlayerPrefs.GetString(PlayerPrefsManager.Guns.equipedGuns));
        GunsList.removeEquipedGun(3);
        Assert.Equal("5,3", PlayerPrefs.GetString(PlayerPrefsManager.Guns.equipedGuns));
        Assert.Equal(new List<int> { 5, 3 }, GunsList.getEquipedGunsIdList());
        // Unknown ids fall back to the first gun.
        Assert.Equal(0, GunsList.instance.getRandomGunDrop().gunID);

        GunsList.removeEquipedGun(5);
        GunsList.removeEquipedGun(3);
        Assert.Equal("", PlayerPrefs.GetString(PlayerPrefsManager.Guns.equipedGuns));
        Assert.Empty(GunsList.getEquipedGunsIdList());
        Assert.Null(GunsList.instance.getRandomGunDrop());

        Assert.Equal("Rifle", GunsList.instance.getGunByID(1).gunName);
        Assert.Equal(0, GunsList.instance.getGunByID(42).gunID);
        Assert.Equal(2, GunsList.instance.getLastGunID());
    }

    [Fact]
    public void PlayerPrefsManager_adds_and_removes_without_going_below_zero()
    {
        PlayerPrefsManager.AddInt("Test", 3);
        PlayerPrefsManager.AddInt("Test", 4);
        Assert.Equal(7, PlayerPrefs.GetInt("Test"));
        PlayerPrefsManager.RemoveInt("Test", 2);
        Assert.Equal(5, PlayerPrefs.GetInt("Test"));
        PlayerPrefsManager.RemoveInt("Test", 9);
        Assert.Equal(0, PlayerPrefs.GetInt("Test"));
    }

    class Listener : MonoBehaviour
    {
        public int calls;

        public void Hear()
        {
            calls++;
        }
    }

    [Fact]
    public void EventsManager_calls_each_listener_as_often_as_added_and_skips_destroyed_ones()
    {
        Listener a = new GameObject("A").AddComponent<Listener>();
        Listener b = new GameObject("B").AddComponent<Listener>();
        EventsManager.AddListner("Ping", a.Hear);
        EventsManager.AddListner("Ping", a.Hear);
        EventsManager.AddListner("Ping", b.Hear);
        EventsManager.TriggerEvent("Ping");
        EventsManager.TriggerEvent("Nobody listens");
        Assert.Equal(2, a.calls);
        Assert.Equal(1, b.calls);

        EventsManager.RemoveListner("Ping", a.Hear);
        UnityEngine.Object.Destroy(b.gameObject);
        Run("wait 0.02");
        EventsManager.TriggerEvent("Ping");
        Assert.Equal(2, a.calls);
        Assert.Equal(1, b.calls);

        // Disabling the manager clears its listeners.
        GameObject.Find("Events").SetActive(false);
        EventsManager.TriggerEvent("Ping");
        Assert.Equal(2, a.calls);
    }

    [Fact]
    public void PoolsManager_recycles_expands_stays_fixed_and_instantiates_unpooled_prefabs()
    {
        GameObject ball = Engine.MakePrefab("Ball");
        GameObject box = Engine.MakePrefab("Box");
        GameObject loose = Engine.MakePrefab("Loose");
        PoolsManager pools = new GameObject("Pools").AddComponent<PoolsManager>();
        Assert.Null(pools.Spawn(ball, Vector3.zero, Quaternion.identity));
        SetField(pools, "poolsList", new List<Pool>
        {
            new Pool { pooledPrefab = ball, initialPoolSize = 2, poolExpandable = true, objects = new List<GameObject>() },
            new Pool { pooledPrefab = box, initialPoolSize = 1, poolExpandable = false, objects = new List<GameObject>() },
        });
        Run("wait 0.02");

        GameObject first = pools.Spawn(ball, new Vector3(1, 2, 0), Quaternion.identity);
        Assert.True(first.activeSelf);
        Assert.Equal(new Vector3(1, 2, 0), first.transform.position);
        pools.DeSpawn(first);
        Assert.Same(first, pools.Spawn(ball, Vector3.zero, Quaternion.identity));
        pools.Spawn(ball, Vector3.zero, Quaternion.identity);
        pools.Spawn(ball, Vector3.zero, Quaternion.identity);
        Assert.Equal(3, pools.pools["Ball"].objects.Count);

        Assert.NotNull(pools.Spawn(box, Vector3.zero, Quaternion.identity));
        Assert.Null(pools.Spawn(box, Vector3.zero, Quaternion.identity));

        GameObject other = pools.Spawn(loose, Vector3.one, Quaternion.identity);
        Assert.Equal("Loose(Clone)", other.name);
        Assert.Contains(logs, l => l.Contains("it is not pooled"));
    }

    [Fact]
    public void ContainersManager_makes_its_containers_and_DestroyChildren_empties_them()
    {
        Transform monsters = ContainersManager.Monsters;
        Assert.Equal("Container_Monsters", monsters.name);
        Assert.True(GameObject.FindObjectOfType<ContainersManager>());
        Assert.Same(monsters, ContainersManager.Monsters);

        GameObject one = new GameObject("One");
        one.transform.SetParent(monsters);
        new GameObject("Two").transform.SetParent(monsters);
        monsters.DestroyChildren();
        Assert.Equal(0, monsters.childCount);
        Assert.True(one);
        Run("wait 0.02");
        Assert.False(one);

        UnityEngine.Object.Destroy(monsters.gameObject);
        Run("wait 0.02");
        Assert.True(ContainersManager.Monsters);
        Assert.NotSame(monsters, ContainersManager.Monsters);
        Assert.Equal("Container_Player", ContainersManager.Player.name);
        Assert.Equal("Container_TempObjects", ContainersManager.TempObjects.name);
    }

    [Fact]
    public void Shuffle_permutes_in_place_and_leaves_short_arrays()
    {
        int[] numbers = { 1, 2, 3, 4, 5, 6, 7, 8 };
        new System.Random(3).Shuffle(numbers);
        Assert.NotEqual(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, numbers);
        Array.Sort(numbers);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, numbers);
        int[] one = { 9 };
        new System.Random(3).Shuffle(one);
        Assert.Equal(new[] { 9 }, one);
        new System.Random(3).Shuffle(new int[0]);
    }

    [Fact]
    public void MyUtilities_gives_axis_angles_and_the_closest_ray_hit_but_self()
    {
        Transform from = new GameObject("From").transform;
        from.position = new Vector3(1, 0, 0);
        Assert.Equal(45f, MyUtilities.getAxisAngle(from, new Vector3(2, 1, 0), 3), 3);
        Assert.Equal(45f, MyUtilities.getAxisAngle(from, new Vector3(2, 0, 1), 2), 3);
        Assert.Equal(45f, MyUtilities.getAxisAngle(from, new Vector3(1, 1, 1), 1), 3);
        Assert.Equal(45f, MyUtilities.getAxisAngle(from, new Vector3(2, 1, 0), 7), 3);
        from.rotation = Quaternion.Euler(0, 0, 90);
        Assert.Equal(90f, MyUtilities.getAxisAngle(from, new Vector3(1, 1, 0), 3), 3);
        Assert.Contains(logs, l => l.Contains("unknown axis"));

        SphereCollider self = Sphere("Self", 0);
        Ray ray = new Ray(Vector3.zero, Vector3.right);
        RaycastHit hit;
        Assert.False(MyUtilities.RaycastClosest(ray, 100, ~0, self.transform, out hit));
        Sphere("Far", 8);
        Sphere("Near", 4);
        Assert.True(MyUtilities.RaycastClosest(ray, 100, ~0, self.transform, out hit));
        Assert.Equal("Near", hit.transform.name);
        Assert.False(MyUtilities.RaycastClosest(new Ray(new Vector3(0, 10, 0), Vector3.up), 100, ~0, null, out hit));
    }

    static SphereCollider Sphere(string name, float x)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, 0);
        return go.AddComponent<SphereCollider>();
    }

    [Fact]
    public void LevelManager_score_goes_down_with_removeScore()
    {
        HudUI hud = new GameObject("HUD").AddComponent<HudUI>();
        Text score = new GameObject("Score").AddComponent<Text>();
        SetField(hud, "txt_ScoreValue", score);
        LevelManager level = new GameObject("Level").AddComponent<LevelManager>();
        level.UI_Hud = hud;
        level.addScore(50);
        level.removeScore(20);
        Assert.Equal(30, level.getScore());
        Assert.Equal("0030", score.text);
    }

    [Fact]
    public void CustomConsole_puts_the_newest_line_first_and_drops_lines_when_off()
    {
        Text text = Find<Text>("Console");
        text.text = "";
        CustomConsole.instance.Log("one");
        CustomConsole.instance.Log("two");
        Assert.Equal("two\none\n", text.text);
        GameManager.instance.customConsoleEnabled = false;
        CustomConsole.instance.Log("three");
        Assert.Equal("two\none\n", text.text);
    }

    [Fact]
    public void GameManager_reloadGame_destroys_the_sender_and_the_kept_objects()
    {
        Run("wait 0.1");
        GameObject sender = new GameObject("Second");
        GameManager.instance.reloadGame(sender);
        Assert.False(sender);
        Run("wait 0.02");
        Assert.Null(GameObject.Find("Events"));
        Assert.Null(GameObject.Find("Console"));
        Assert.True(GameManager.instance);
    }
}
