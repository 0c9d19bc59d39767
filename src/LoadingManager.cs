/*
 * Animates a loading curtain of two panels, top and bot, that slide apart to reveal the scene and
 * back together to cover it, while a gear spins 360 degrees per second. Each animation signals its
 * end with the LoadingPanelOpened or LoadingPanelClosed event, so callers should wait for that
 * event rather than rely on the method returning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    public static LoadingManager instance;

    [SerializeField] RectTransform top;
    [SerializeField] RectTransform bot;
    [SerializeField] RectTransform gear;

    void Awake()
    {
        instance = this;
    }

    [ContextMenu("Open")]
    public void open()
    {
        StartCoroutine(coroutine_Open());
    }

    IEnumerator coroutine_Open()
    {
        // Opening moves the top panel up by half an anchor unit per second and mirrors the bottom
        // panel downward, stopping past 0.8, about 1.6 seconds.
        while(top.anchorMin.y < 0.8f)
        {

            yield return new WaitForEndOfFrame();

            float targetMinAnchorY = top.anchorMin.y + 0.5f*Time.deltaTime;
            top.anchorMin = new Vector2(top.anchorMin.x, targetMinAnchorY );
            top.anchorMax = new Vector2(top.anchorMax.x, targetMinAnchorY + 1);

            bot.anchorMin = new Vector2(top.anchorMin.x, -targetMinAnchorY );
            bot.anchorMax = new Vector2(top.anchorMax.x, -targetMinAnchorY + 1);
            

        }
        // The first child is hidden once open and shown again first thing in coroutine_Close.
        transform.GetChild(0).gameObject.SetActive(false);
            EventsManager.TriggerEvent("LoadingPanelOpened");


        
    }

    [ContextMenu("Close")]
    public void close()
    {
        StartCoroutine(coroutine_Close());
    }

    IEnumerator coroutine_Close()
    {
        transform.GetChild(0).gameObject.SetActive(true);

        while(top.anchorMin.y > 0)
        {

            yield return new WaitForEndOfFrame();

            float targetMinAnchorY = top.anchorMin.y - 1f*Time.deltaTime;
            top.anchorMin = new Vector2(top.anchorMin.x, targetMinAnchorY );
            top.anchorMax = new Vector2(top.anchorMax.x, targetMinAnchorY + 1);

            bot.anchorMin = new Vector2(top.anchorMin.x, -targetMinAnchorY );
            bot.anchorMax = new Vector2(top.anchorMax.x, -targetMinAnchorY + 1);
            

        }
        // The closing loop overshoots below zero, so both panels snap back to cover exactly and
        // stay half a second before the event fires.
        top.anchorMin = new Vector2(top.anchorMin.x, 0 );
            top.anchorMax = new Vector2(top.anchorMax.x, 1);

            bot.anchorMin = new Vector2(top.anchorMin.x, 0 );
            bot.anchorMax = new Vector2(top.anchorMax.x, 1);

            yield return new WaitForSeconds(0.5f);
        EventsManager.TriggerEvent("LoadingPanelClosed");


    }

    // Update is called once per frame
    void Update()
    {
        gear.Rotate( new Vector3(0,0,360*Time.deltaTime));
    }
}
