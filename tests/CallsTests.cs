// J30: the calls the scripts offer, run on the engine stand-in as the game runs them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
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

    [Fact]
    public void EventsManager_calls_each_listener_as_often_as_added_and_skips_destroyed_ones()
    {
        int calls = 0;
        UnityAction hear = () => calls++;
        EventsManager.AddListner("Ping", hear);
        EventsManager.AddListner("Ping", hear);
        EventsManager.TriggerEvent("Ping");
        EventsManager.TriggerEvent("Nobody listens");
        Assert.Equal(2, calls);
        EventsManager.RemoveListner("Ping", hear);

        // A listener on a destroyed object is skipped: the menu's Play loads nothing.
        EventsManager.AddListner("Ping", Find<MainMenuUI>("Menu").btn_Play);
        UnityEngine.Object.Destroy(GameObject.Find("Menu"));
        Run("wait 0.02");
        EventsManager.TriggerEvent("Ping");
        Run("wait 0.02");
        Assert.Equal(2, calls);
        Assert.Equal(new[] { "MainMenu" }, Engine.LoadedScenes);

        // Disabling the manager clears its listeners.
        EventsManager.AddListner("Ping", hear);
        GameObject.Find("Events").SetActive(false);
        EventsManager.TriggerEvent("Ping");
        Assert.Equal(2, calls);
    }

    [Fact]
    public void PoolsManager_recycles_expands_stays_fixed_and_instantiates_unpooled_prefabs()
    {
        ToLevel(1);
        PoolsManager pools = PoolsManager.instance;
        GameObject bullet = ((Bullet)Field(Player.GetComponent<PlayerController>().CurrentGun, "bullet")).gameObject;
        GameObject first = pools.Spawn(bullet, new Vector3(1, 2, 0), Quaternion.identity);
        Assert.True(first.activeSelf);
        Assert.Equal(new Vector3(1, 2, 0), first.transform.position);
        pools.DeSpawn(first);
        Assert.Same(first, pools.Spawn(bullet, Vector3.zero, Quaternion.identity));
        for (int i = 0; i < 20; i++)
            pools.Spawn(bullet, Vector3.zero, Quaternion.identity);
        Assert.Equal(21, pools.pools["Bullet"].objects.Count);

        pools.pools["Bullet"].poolExpandable = false;
        Assert.Null(pools.Spawn(bullet, Vector3.zero, Quaternion.identity));

        GameObject monster = pools.Spawn(SpawnersManager.instance.allSpawners[0].PREFAB_Monster, Vector3.one, Quaternion.identity);
        Assert.Equal("Monster(Clone)", monster.name);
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
        ToLevel(1);
        LevelManager.instance.addScore(50);
        LevelManager.instance.removeScore(20);
        Assert.Equal(30, LevelManager.instance.getScore());
        Assert.Equal("0030", TextAt("HUD/Score"));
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
}
