/*
 * Scene-wide registry of gun prefabs, plus static helpers for the equipped-gun list. That list is
 * stored in PlayerPrefs as a comma-separated string of IDs. Random gun drops are chosen only from
 * equipped IDs, and lookups by ID fall back to the first registered gun.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GunsList : MonoBehaviour
{

    public static GunsList instance;
    
    [SerializeField] private List<Gun> allGuns;

    private void Awake()
    {
        instance = this;
    }

    public Gun getRandomGunDrop()
    {
        List<int> list = getEquipedGunsIdList();
        // With nothing equipped, there is no drop and the caller gets null.
        if(list.Count==0)
            return null;
        // Each equipped entry is equally likely, so an ID listed twice is twice as likely.
        int randId = list[Random.Range(0,list.Count)];

        return getGunByID(randId);
    }

    public int getDroppableGunsQte()
    {
        return allGuns.Count;
    }

    #region Get Guns
    public Gun getGunByID(int id)
    {
        foreach (Gun gun in allGuns)
        {
            if(gun.gunID==id)
                return gun;
        }
        // An unknown ID returns the first gun rather than null.
        return allGuns[0];
    }

    public int getLastGunID()
    {
        // Uses the last entry in list order, not the largest ID.
        return allGuns[allGuns.Count-1].gunID;
    }
    #endregion
    
    #region Equiped guns
    public static List<int> getEquipedGunsIdList()
    {
        string[] idList = PlayerPrefs.GetString(PlayerPrefsManager.Guns.equipedGuns).Split(',');
        List<int> idListInt = new List<int>();
        foreach (string id in idList)
        {
            // Empty pieces, as from an empty stored string, are skipped; a piece that is not an
            // integer makes int.Parse throw.
            if(id.Length>0)
                idListInt.Add(int.Parse(id));
        }
        return idListInt;
    }

    private static void setEquipedGunsIdList(List<int> list)
    {
        StringBuilder strb = new StringBuilder();
        foreach(int i in list)
        {
            strb.AppendFormat("{0},", i);
        }
        // Trims the trailing comma, so IDs 1 and 4 become "1,4".
        if(strb.Length>0)
            strb.Remove(strb.Length-1,1);
        PlayerPrefs.SetString(PlayerPrefsManager.Guns.equipedGuns,strb.ToString());
    }

    public static void removeEquipedGun(int id)
    {
         List<int> list = getEquipedGunsIdList();
         // Removes only the first occurrence of the ID.
         list.Remove(id);
         setEquipedGunsIdList(list);
    }

    public static void addEquipedGun(int id)
    {
        List<int> list = getEquipedGunsIdList();
        // Duplicates are not checked, so adding an ID twice stores it twice.
        list.Add(id);
        setEquipedGunsIdList(list);
    }
    #endregion
}
