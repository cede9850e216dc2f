/*
 * Loads the scene after the current one in build order, or shows the credits panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartMenu : MonoBehaviour
{
    public GameObject creditsScreen;

    public void StartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    
    public void ShowCredits()
    {
        creditsScreen.SetActive(true);
    }
}
