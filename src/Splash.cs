/*
 * Calls AddsCalling.SplasAds and stops screen sleep at start; LoadMenu then loads the MainMenu
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    void Start()
    {
        AddsCalling.SplasAds();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

    }
    public void LoadMenu()
    {
        Application.LoadLevel("MainMenu");
    }
}
