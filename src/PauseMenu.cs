/*
 * Pause menu buttons: continue unpauses the game and hides the menu, quit exits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public Button fullScreenButton;
    public Button continueButton;
    public Button quitButton;

    private void Start()
    {
        
        quitButton.onClick.AddListener(Quit);
        continueButton.onClick.AddListener(Continue);
        // Hides itself once set up, so the panel appears only when GameLogic activates it on
        // Escape.
        gameObject.SetActive(false);
    }

    public void Continue()
    {
        GameLogic.instance.Unpause();
        GameLogic.instance.pauseMenu.SetActive(false);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void FullScreen()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }
}
