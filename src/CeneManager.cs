/*
 * Loads scenes and quits the game, always putting time back to normal speed first, through the
 * Canvas PauseMenu if it has one or by setting Time.timeScale to 1 otherwise. RestartLevel and
 * NextLevel both go through ChangeCeneToIndex.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CeneManager : MonoBehaviour
{
    private PauseMenu pauseMenu;

    private void Awake()
    {
        pauseMenu = GameObject.Find("Canvas").GetComponent<PauseMenu>();

        // Time.timeScale is global and outlasts a scene load, so each new scene also restores it
        // when it starts.
        if (pauseMenu)
            pauseMenu.Resume();
        else
            Time.timeScale = 1f;
    }

    public void ChangeCeneToIndex(int ceneIndex)
    {
        if (pauseMenu)
            pauseMenu.Resume();
        else
            Time.timeScale = 1f;

        SceneManager.LoadScene(ceneIndex);
    }

    public void ChangeCeneToName(string ceneName)
    {
        if (pauseMenu)
            pauseMenu.Resume();
        else
            Time.timeScale = 1f;

        SceneManager.LoadScene(ceneName);
    }

    public void ExitGame()
    {
        if (pauseMenu)
            pauseMenu.Resume();
        else
            Time.timeScale = 1f;

        Application.Quit();

        Debug.Log("Exited game");
    }

    public void RestartLevel()
    {
        ChangeCeneToIndex(SceneManager.GetActiveScene().buildIndex);
    }

    public void NextLevel()
    {
        ChangeCeneToIndex(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
