/*
 * Hooks the game's buttons to altar, quest, book and daily-task actions at Start. Every Update
 * then polls QuestSystem, Altar, DaySystem and Inventory to show or hide panels and rewrite the
 * numbers. It also reassigns each translated label for LanguageState's current language on every
 * frame. Opening a panel calls GameLogic.OpenUIPanel and plays pageSound; closing calls
 * CloseUIPanel only if the panel is actually active. Closing the Satan panel leads straight into
 * the daily-task panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoSingleton<UIController>
{
    [Header("Translation")]
    public TextMeshProUGUI dailyTaskDescText;
    public TextMeshProUGUI satanaSay0DescText;
    public TextMeshProUGUI satanaSay1DescText;
    public TextMeshProUGUI thankYouDescText;
    public TextMeshProUGUI dailyTaskCloseButtonText;
    public TextMeshProUGUI satanaSayCloseButtonText;
    public TextMeshProUGUI questHideButtonText;
    public Text applyButtonText;
    public Text ritualBookHeaderText;
    public Text endGame0Text;
    public Text endGame1Text;
    public Text pauseMenuText;
    public TextMeshProUGUI pauseMenuQuitText;
    public TextMeshProUGUI pauseMenuFullScreenText;
    public TextMeshProUGUI pauseMenuContinueText;

    [Header("Quest")]
    public GameObject questPanel;
    public Button questHideButton;
    public Button questRejectButton;
    public TextMeshProUGUI questText;

    [Header("ThankYou")]
    public GameObject thankYouPanel;

    [Header("Other")]
    public Text ritualDesc;
    public Text moneyText;
    public Button applyButton;
    
    [Header("Book")]
    public GameObject ritualBook;
    public Button openBookButton;
    public Button closeBookButton;

    [Header("DailyTask")]
    public TextMeshProUGUI calendarText;
    public Button openCalendarButton;
    public Button closeCalendarButton;
    public GameObject dailyTaskPanel;
    public TextMeshProUGUI dailyChargeText;


    [Header("SatanaSay")]
    public GameObject satanaSayPanel;
    public TextMeshProUGUI satanaSayText;
    public Button satanaSayButton;


    [Header("Sounds")]
    public GameObject pageSound;

    private void Start()
    {
        applyButton.onClick.AddListener(Apply);
        questHideButton.onClick.AddListener(HideQuestPanel);
        questRejectButton.onClick.AddListener(RejectQuest);

        openBookButton.onClick.AddListener(OpenBook);
        closeBookButton.onClick.AddListener(CloseBook);

        openCalendarButton.onClick.AddListener(OpenDailyTaskPanel);
        closeCalendarButton.onClick.AddListener(CloseDailyTaskPanel);

        satanaSayButton.onClick.AddListener(CloseSatanaSayPanel);
    }

    public void Apply()
    {
        Altar.instance.Apply();
        Altar.instance.Clear();
    }

    public void HideQuestPanel()
    {
        // Index -1 deselects the quest; the next Update sees the negative index and hides
        // questPanel.
        QuestSystem.instance.SelectQuest(-1);
    }

    public void RejectQuest()
    {
        QuestSystem.instance.Reject();
    }

    public void OpenBook()
    {
        // The book cannot be opened while the game is paused, but CloseBook has no such check.
        if (GameLogic.instance.isPause)
            return;

        GameLogic.instance.OpenUIPanel();
        Instantiate(pageSound);
        ritualBook.SetActive(true);
        closeBookButton.gameObject.SetActive(true);
    }

    public void CloseBook()
    {
        // An already hidden book is not closed again, so CloseUIPanel and the page sound only
        // follow a real close.
        if (ritualBook.activeSelf)
        {
            GameLogic.instance.CloseUIPanel();
            Instantiate(pageSound);
            ritualBook.SetActive(false);            
            closeBookButton.gameObject.SetActive(false);
        }
    }

    public void ReopenBook()
    {
        // Turning the object off and on re-runs OnEnable on the components under it, so a
        // RitualBook there rebuilds its rows and returns to the top after a purchase.
        ritualBook.SetActive(false);
        ritualBook.SetActive(true);
    }

    public void OpenDailyTaskPanel()
    {
        if (GameLogic.instance.isPause)
            return;

        GameLogic.instance.OpenUIPanel();
        Instantiate(pageSound);
        dailyTaskPanel.SetActive(true);
    }

    public void CloseDailyTaskPanel()
    {
        if (dailyTaskPanel.activeSelf)
        {
            GameLogic.instance.CloseUIPanel();
            Instantiate(pageSound);
            dailyTaskPanel.SetActive(false);
        }
    }

    public void OpenSatanaSayPanel()
    {
        // Unlike the book and daily-task panels, this one opens even during a pause.
        GameLogic.instance.OpenUIPanel();
        Instantiate(pageSound);
        satanaSayPanel.SetActive(true);
    }

    public void CloseSatanaSayPanel()
    {
        if (satanaSayPanel.activeSelf)
        {
            GameLogic.instance.CloseUIPanel();
            Instantiate(pageSound);
            satanaSayPanel.SetActive(false);
            // The chained daily-task panel still returns early if the game is paused at that
            // moment.
            UIController.instance.OpenDailyTaskPanel();
        }
    }

    public void Update()
    {
        // The thank-you panel is driven only by QuestSystem's goOutPanel flag, read each frame.
        thankYouPanel.SetActive(QuestSystem.instance.goOutPanel);

        if (QuestSystem.instance.selectedQuestIndex >= 0)
        {
            questPanel.SetActive(true);
            questText.text = QuestSystem.instance.GetQuestText();
            if (LanguageState.language == Language.Russian)
            {
                // The reject label is rebuilt every frame, so a reject cost of 20 reads "Reject
                // -20" in English.
                questRejectButton.GetComponentInChildren<TextMeshProUGUI>().text = "Отказаться -" + QuestSystem.instance.GetRejectMoney();
            }
            else
            {
                questRejectButton.GetComponentInChildren<TextMeshProUGUI>().text = "Reject -" + QuestSystem.instance.GetRejectMoney();
            }
        }
        else
        {
            questPanel.SetActive(false);
        }

        // Apply is offered only while the altar holds at least one item.
        if (Altar.instance.items.Count > 0)
            applyButton.gameObject.SetActive(true);
        else
            applyButton.gameObject.SetActive(false);

        // The current day indexes days directly; on day 3, for example, the goal comes from
        // days[3].
        dailyChargeText.text = DaySystem.instance.days[DaySystem.instance.day].goalMoney.ToString();
        // The Satan panel shows the previous day's goal, days[2] on day 3; on day 1 or earlier
        // this text is left as it was.
        if (DaySystem.instance.day > 1)
            satanaSayText.text = DaySystem.instance.days[DaySystem.instance.day - 1].goalMoney.ToString();
        calendarText.text = DaySystem.instance.day.ToString();
        ritualDesc.text = Altar.instance.GetDesc();
        moneyText.text = Inventory.instance.money.ToString();


        // Reassigning every label each frame means a language change shows up on the next frame
        // with no other call.
        if(LanguageState.language == Language.Russian)
        {
            dailyTaskDescText.text = "Сегодня Сатана просит вас заработать";
            satanaSay0DescText.text = "С вашего счета снято";
            satanaSay1DescText.text = "Сатана благодарит вас.";
            thankYouDescText.text = "Спасибо тебе.";
            dailyTaskCloseButtonText.text = "Закрыть";
            satanaSayCloseButtonText.text = "Продолжить";
            questHideButtonText.text = "Скрыть";
            applyButtonText.text = "Применить";
            ritualBookHeaderText.text = "Инструкция к ритуалам";
            endGame0Text.text = "Сатана не доволен вами!";
            endGame1Text.text = "Проведите 100 лет в аду и попробуйте еще раз.";
            pauseMenuText.text = "Пауза";
            pauseMenuQuitText.text = "Выход";
            pauseMenuFullScreenText.text = "Полноэкранный режим";
            pauseMenuContinueText.text = "Продолжить";
        }
        else
        {
            dailyTaskDescText.text = "Today, Satan is asking you to earn";
            satanaSay0DescText.text = "Your account has been withdrawn";
            satanaSay1DescText.text = "Satan thanks you.";
            thankYouDescText.text = "Thank you.";
            dailyTaskCloseButtonText.text = "Close";
            satanaSayCloseButtonText.text = "Continue";
            questHideButtonText.text = "Close";
            applyButtonText.text = "Apply";
            ritualBookHeaderText.text = "Instructions for rituals";
            endGame0Text.text = "Satan is not pleased with you!";
            endGame1Text.text = "Spend 100 years in hell and try again.";
            pauseMenuText.text = "Pause";
            pauseMenuQuitText.text = "Quit";
            pauseMenuFullScreenText.text = "Fullscreen";
            pauseMenuContinueText.text = "Continue";
        }
    }
}
