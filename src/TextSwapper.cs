/*
 * Shows the label's starting text followed by each entry of strings in turn. It moves to the next
 * entry every interval_ms milliseconds and wraps around to the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSwapper : MonoBehaviour
{
    Text text;

    [SerializeField]
    float interval_ms;

    string baseString;

    [SerializeField]
    string[] strings;

    float currentTime;
    int currentPos;

    void Awake()
    {
        text = GetComponent<Text>();
    }

	void Start ()
    {
        if (strings.Length == 0)
        {
            // With no strings to cycle, the component removes itself and the label keeps its
            // starting text.
            DestroyImmediate(this);
            return;
        }

        baseString = text.text;
        text.text = baseString + strings[0];
	}

    void Update()
    {
        currentTime += Time.deltaTime;
        // The elapsed time is in seconds, so it is multiplied by 1000 to compare with the
        // millisecond interval. Resetting to 0 drops any overshoot.
        if (currentTime * 1000 > interval_ms)
        {
            currentTime = 0;

            int newPos = currentPos + 1;
            if (newPos == strings.Length)
                newPos = 0;

            currentPos = newPos;
            text.text = baseString + strings[currentPos];
        }
    }
}
