/*
 * A singleton whose menu-event methods only write their event name to the log.
 */
using Toolkit;
using UnityEngine;

public class GAEvent : MonoSingleton<GAEvent>
{
    public void GameMenu()
    {
        Debug.Log("GAEvent: GameMenu");
    }

    public void End_Menu()
    {
        Debug.Log("GAEvent: End_Menu");
    }
}
