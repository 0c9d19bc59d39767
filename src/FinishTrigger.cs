/*
 * Acts as a level exit: when the player enters the trigger, it either shows results or moves on to
 * the next level, recording which side was used. Moving on disables the player, closes the loading
 * panel and loads the level on "LoadingPanelClosed". In the next level, Spawn places the player at
 * the door whose side is opposite the recorded one, so leaving by Top enters through Down. Default
 * matches no door and leaves the player in place.
 */
using UnityEngine;
using UnityEngine.Events;

public class FinishTrigger : MonoBehaviour
{
    public enum NextSpawn { Default, Top, Down, Left, Right }

    public bool displayResults;
    public NextSpawn nextSpawn;
    public Transform spawnPosition;

    private void OnTriggerEnter2D(Collider2D other)
    {
        //if collided with not the player => exit
        if (!other.GetComponent<PlayerController>()) return;
        Debug.Log("Finish TRIGGER");

        if (displayResults) LevelManager.instance.ExitLevel();
        else
        {
            //continue game safely 
            LevelManager.instance.nextSpawn = nextSpawn;
            //Enter the next level
            PlayerManager.instance.myPlayer.GetComponent<PlayerController>().disable();
            LoadingManager.instance.close();
            EventsManager.AddListner("LoadingPanelClosed", ChangeLevel);
        }
    }

    void ChangeLevel()
    {
        LevelManager.instance.loadNextLevel();
    }


    //enter from the correct position
    public void Spawn()
    {
        //if the door is at the top, the player must come from the bottom etc

        if (LevelManager.instance.nextSpawn == NextSpawn.Top && nextSpawn == NextSpawn.Down)
            PlayerManager.instance.myPlayer.transform.position = spawnPosition.position;

        else if (LevelManager.instance.nextSpawn == NextSpawn.Down && nextSpawn == NextSpawn.Top)
            PlayerManager.instance.myPlayer.transform.position = spawnPosition.position;

        else if (LevelManager.instance.nextSpawn == NextSpawn.Left && nextSpawn == NextSpawn.Right)
            PlayerManager.instance.myPlayer.transform.position = spawnPosition.position;

        else if (LevelManager.instance.nextSpawn == NextSpawn.Right && nextSpawn == NextSpawn.Left)
            PlayerManager.instance.myPlayer.transform.position = spawnPosition.position;

    }
}
