/*
 * Wires the main menu buttons. Start begins the story and sets up ritual entries, quit exits, and
 * two buttons set the shared language. The two button captions are rewritten every frame to match
 * that language.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Button startGame;
    public Button quitGame;

    public Button russianLang;
    public Button englishLang;

    private void Start()
    {
        startGame.onClick.AddListener(StartGame);
        quitGame.onClick.AddListener(QuitGame);

        russianLang.onClick.AddListener(SetRussianLang);
        englishLang.onClick.AddListener(SetEnglishLang);
    }

    private void Update()
    {
        // Rewritten every frame so the captions follow a language switch immediately.
        if(LanguageState.language == Language.Russian)
        {
            startGame.GetComponentInChildren<Text>().text = "Играть";
            quitGame.GetComponentInChildren<Text>().text = "Выход";
        }
        else
        {
            startGame.GetComponentInChildren<Text>().text = "Start";
            quitGame.GetComponentInChildren<Text>().text = "Quit";
        }
    }

    public void StartGame()
    {
        GameLogic.instance.StartStory();
        // Ritual keys are built from labels in the language chosen at this moment, so the language
        // must be set before pressing Start.
        QuestSystem.instance.InitOpnnedRituals();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void SetRussianLang()
    {
        LanguageState.language = Language.Russian;
    }

    public void SetEnglishLang()
    {
        LanguageState.language = Language.English;
    }
}
