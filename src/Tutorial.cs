/*
 * Steps through tutorial images each time Space is released, then hides the image, the text and
 * itself after the last one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public Sprite[] sprites;
    public Image viewImage;
    public Text viewText;

    /// <summary>
    /// Starts at 0, so at least one sprite is required.
    /// </summary>
    private int currentFrame;
    private void Start()
    {
        viewImage.sprite = sprites[currentFrame];
    }

    private void Update()
    {
        if(Input.GetKeyUp(KeyCode.Space))
        {
            currentFrame++;
            // With 3 sprites, the first two presses show images 2 and 3 and the third press hides
            // everything.
            if (currentFrame >= sprites.Length)
            {
                viewText.gameObject.SetActive(false);
                viewImage.gameObject.SetActive(false);
                gameObject.SetActive(false);
            } else
            {
                viewImage.sprite = sprites[currentFrame];
            }
        }
    }
}
