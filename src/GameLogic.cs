/*
 * Runs the game's screen flow as a state machine. Any key moves from the start screen to the main
 * menu, where the start image fades out. StartStory shows the opening, any key then starts play,
 * and Escape toggles pause or closes UI panels. The isPause flag it keeps is read elsewhere to
 * block clicks, drags and visitor spawning. Defeat pauses and shows an end panel whose button
 * reloads the scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLogic : MonoSingleton<GameLogic>
{

    [Header("Screens")]
    public GameObject startScreen;
    public Image startImage;
    /// <summary>
    /// Alpha fade rate per second: at 1 the start image fades in about a second, at 2 in about half
    /// a second.
    /// </summary>
    public float fadeSpeed = 1f;
    public GameObject mainMenuScreen;
    public GameObject openingScreen;
    [Header("Panels")]
    public GameObject pauseMenu;
    public GameObject endPanel;
    public Button endButton;
    

    [Header("State")]
    public bool isWan;
    public bool isPause;
    /// <summary>
    /// Set by OpenUIPanel; while true, Escape closes the book and daily task panels instead of
    /// toggling pause.
    /// </summary>
    public bool isUIPanelOpenned;
    public bool isDefeat;
    public GameState state;

    private void Start()
    {
        endButton.onClick.AddListener(QuitGame);

        if (state == GameState.StartScreen)
        {
            ShowStartScreen();
        }
    }

    private void Update()
    {
        // Any key moves the start screen to the menu and the opening to play; the menu itself
        // moves on only through StartStory.
        if (state == GameState.StartScreen && Input.anyKeyDown)
        {
            OpenMainMenu();
        }

        if (state == GameState.OpenScreen && Input.anyKeyDown)
        {
            StartGame();
        }

        if (state == GameState.Game && Input.GetKeyDown(KeyCode.Escape))
        {
            // With a panel open, Escape closes both panels and leaves the game unpaused, so the
            // pause menu stays hidden.
            if (isUIPanelOpenned)
            {
                UIController.instance.CloseBook();
                UIController.instance.CloseDailyTaskPanel();
                isPause = false;
            }
            else
            {
                isPause = !isPause;
            }

            if (isPause)
            {
                Pause();
            }
            else
            {
                Unpause();
            }

            // The pause menu mirrors isPause after every Escape press.
            pauseMenu.SetActive(isPause);

        }
    }


    /// <summary>
    /// SelectQuest(-1) ends with the selection at -1 in either of its branches, so pausing always
    /// clears the selected visitor and its text.
    /// </summary>
    public void Pause()
    {
        isPause = true;
        QuestSystem.instance.SelectQuest(-1);
    }
    public void Unpause()
    {
        isPause = false;
    }

    public void OpenUIPanel()
    {
        isUIPanelOpenned = true;
        Pause();
    }

    public void CloseUIPanel()
    {
        isUIPanelOpenned = false;
        Unpause();
    }

    private void ShowStartScreen()
    {
        state = GameState.StartScreen;
        startScreen.SetActive(true);
        Pause();
    }

    private void OpenMainMenu()
    {
        state = GameState.MainScreen;
        mainMenuScreen.SetActive(true);
        // The coroutine is started by its name string, so renaming StartScreenFadeOut breaks this
        // call without a compile error.
        StartCoroutine("StartScreenFadeOut");
        Pause();
    }

    public void StartStory()
    {
        state = GameState.OpenScreen;
        openingScreen.SetActive(true);
        mainMenuScreen.SetActive(false);
        Pause();
        
    }

    public void StartGame()
    {
        state = GameState.Game;
        openingScreen.SetActive(false);
        Unpause();

        UIController.instance.OpenDailyTaskPanel();
    }

    public void Defeat()
    {
        isDefeat = true;
        Pause();
        endPanel.SetActive(true);
    }

    public void QuitGame()
    {
        // Reloads the "Main" scene, restarting from a fresh start screen rather than exiting the
        // application.
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// t runs from 0 until it passes 1 in steps scaled by fadeSpeed; Lerp clamps t, so alpha goes
    /// from 1 to 0 and the start screen is then hidden.
    /// </summary>
    IEnumerator StartScreenFadeOut()
    {
        float t = 0f;
        while (t <= 1)
        {
            Color temp = startImage.color;
            temp.a = Mathf.Lerp(1f, 0, t);
            startImage.color = temp;
            t += Time.deltaTime * fadeSpeed;
            yield return null;
        }

        startScreen.SetActive(false);
    }
}
