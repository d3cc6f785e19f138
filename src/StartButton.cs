/*
 * Draws a Start button with immediate-mode GUI; a click activates the assigned transition object
 * and hides the button.
 */
using UnityEngine;

public class StartButton : MonoBehaviour
{
    public EMTransition transition;

    private bool isButtonVisible = true;

    private void Awake()
    {
    }

    private void OnGUI()
    {
        if (!isButtonVisible) { return; }

        if (GUI.Button(new Rect(Screen.width / 2 - 80, Screen.height - 80, 160, 40), "Start") && transition)
        {
            transition.gameObject.SetActive(true);
            // Clearing the flag makes later OnGUI calls return early, so the button never shows
            // again.
            isButtonVisible = false;
        }
    }
}
