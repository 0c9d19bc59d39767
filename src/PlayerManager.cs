/*
 * Holds static access to the current player object and the player and dead-player prefabs.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;

    // Share variables
    public GameObject myPlayer;


    // Public members
    public GameObject PREFAB_Player;
    public GameObject PREFAB_DeadDude;


    void Awake()
    {
        PlayerManager.instance = this;        
    }
}
