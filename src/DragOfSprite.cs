/*
 * Makes a freshly bought item follow the mouse. When the button is released or the game pauses, it
 * either leaves the item on the altar or refunds its cost and destroys it.
 */
using UnityEngine;

public class DragOfSprite : MonoBehaviour
{
    /// <summary>
    /// Starts true because ItemSpawner adds this component on pointer down, so the item follows the
    /// cursor from its first frame.
    /// </summary>
    private bool isPressed = true;
    private SpriteRenderer sprite;

    private void Start()
    {
        sprite = gameObject.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0) ||
            GameLogic.instance.isPause)
        {
            CheckAltar();
            isPressed = false;
        }

        Pressed();
    }

    void Pressed()
    {
        if (isPressed)
        {
            Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            
            // The item sits under a canvas, so it is placed at the raw mouse position in screen
            // pixels.
            transform.position = mousePos;
        }
    }

    private void CheckAltar()
    {
        // The screen position is converted to a world point before testing it against the altar's
        // 2D collider.
        Vector2 raycastOrigin = Camera.main.ScreenToWorldPoint(transform.position);
        if (Altar.instance.GetComponent<Collider2D>().OverlapPoint(raycastOrigin))
        {
            Altar.instance.AddItem(gameObject);
            // Only this drag component is removed, so the item stays on the altar as a plain
            // object.
            Destroy(this);
        }
        else
        {
            Inventory.instance.RevertItem();
            Destroy(gameObject);
        }
    }
}
