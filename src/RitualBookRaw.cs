/*
 * One row of the ritual book; Buy passes the row's displayed ritual name to QuestSystem and, on
 * success, reopens the book.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RitualBookRaw : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Transform spawnPoint;
    public TextMeshProUGUI costText;
    public Button buyButton;

    private void Start()
    {
        buyButton.onClick.AddListener(Buy);
    }

    public void Buy()
    {
        if (QuestSystem.instance.BuyReceipt(text.text))
            UIController.instance.ReopenBook();
    }
}
