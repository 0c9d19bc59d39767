/*
 * Holds the title and content texts of a popup dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    public Text title;
    public Text content;
}
