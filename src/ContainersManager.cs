/*
 * Hands out shared parent transforms for monsters, temporary objects and the player through static
 * properties. Each property goes through a lazily resolved instance, found in the scene or created
 * if absent. When a container is unset or destroyed, the first read creates a named empty
 * GameObject for it. The setters let other code supply its own transform instead.
 */
using UnityEngine;

public class ContainersManager : MonoBehaviour
{
    static ContainersManager containersManager;
    static ContainersManager instance
    {
        get
        {
            // The scene search runs again whenever the cached reference is empty or its object has
            // been destroyed.
            if (!containersManager)
            {
                Debug.LogWarning("Trying to find ContainersManager.");
                containersManager = FindObjectOfType<ContainersManager>();
                if (!containersManager)
                {
                    Debug.LogWarning("No ContainersManager in scene. Creating one.");
                    GameObject ct = Instantiate(new GameObject());
                    containersManager = ct.AddComponent<ContainersManager>();
                }
            }
            return containersManager;
        }
    }

    Transform _Monsters;
    public static Transform Monsters
    {
        get
        {
            if (!instance._Monsters)
            {
                instance._Monsters = (new GameObject("Container_Monsters")).transform;
            }
            return instance._Monsters;
        }
        set
        {
            instance._Monsters = value;
        }
    }

    Transform _TempObjects;
    public static Transform TempObjects
    {
        get
        {
            if (!instance._TempObjects)
            {
                instance._TempObjects = (new GameObject("Container_TempObjects")).transform;
            }
            return instance._TempObjects;
        }
        set
        {
            instance._TempObjects = value;
        }
    }

    Transform _Player;
    public static Transform Player
    {
        get
        {
            if (!instance._Player)
            {
                instance._Player = (new GameObject("Container_Player")).transform;
            }
            return instance._Player;
        }
        set
        {
            instance._Player = value;
        }
    }
}
