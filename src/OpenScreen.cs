/*
 * Fills the story intro text each time the opening screen is enabled, choosing the Russian or
 * English version from the shared language.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenScreen : MonoBehaviour
{
    public Text text;

    /// <summary>
    /// OnEnable runs when StartStory activates the opening screen, so the text reflects the
    /// language picked in the main menu.
    /// </summary>
    private void OnEnable()
    {
        if(LanguageState.language == Language.Russian)
        {
            // Each piece after the first begins with a space, so the concatenation reads as one
            // continuous paragraph.
            text.text = "В городе безработица." +
            " Дома беременная жена, больной ребенок и собака с тремя лапками." +
            " Я наткнулся на объявление о высокооплачиваемой работе, с пометкой “только для избранных”." +
            " Позвонил - не поверил." +
            " Пришел - удивился." +
            " Работать на Дьявола? Что за сказки!" +
            " Не знаю, работает это нет, но если платят столько, сколько и обещают, то можно поиграть в этот маскарад";
        }
        else
        {
            text.text = "In the city of unemployment." +
            " At home, a pregnant wife, a sick child and a dog with three legs." +
            " I came across an ad for high paying jobs, marked “only for the elite”." +
            " Called - did not believe." +
            " Came - surprised." +
            " Work for the Devil? What a fairy tale!" +
            " I don’t know if it works, but if they pay as much as they promise, you can play this masquerade";
        }
    }
}
