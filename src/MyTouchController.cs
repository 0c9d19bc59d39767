/*
 * Component whose Start and Update are empty, so attaching it has no run-time effect.
 */
using UnityEngine;

public class MyTouchController : MonoBehaviour
{
	void Start()
    {
    }

    void Update()
    {
	}
}
