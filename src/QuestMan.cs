/*
 * A visitor sprite that walks to its assigned slot and forwards clicks to select its quest. After
 * GoOut it turns around, walks to the exit point and destroys itself.
 */
using UnityEngine;

public class QuestMan : MonoBehaviour
{
    [HideInInspector]
    public bool isIn = true;

    public int questIndex;

    public Transform questPointIn;
    public Transform questPointOut;

    public float speed;

    public Sprite[] sprites;

    private Vector3 targetIn;
    private Vector3 targetOut;

    public void Start()
    {
        // Each visitor picks a random look from the sprite list.
        GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
    }
    public void GoIn(int index, Vector3 targetPosition)
    {
        isIn = true;
        questIndex = index;
        // Slot 0 gets order 0 and slot 1 gets -1, so the first slot's visitor draws on top.
        GetComponent<SpriteRenderer>().sortingOrder = -index;
        targetIn = targetPosition;
    }

    public void GoOut(Vector3 targetPosition)
    {
        foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
        {
            // All child sprites are flipped so the visitor faces the way out.
            sprite.flipX = true;
        }
        isIn = false;
        targetOut = targetPosition;
    }

    private void Update()
    {
        if(isIn)
        {
            if (Vector3.Distance(transform.position, targetIn) > .1f)
            {
                // Moves at a constant speed along the normalized direction and stops once within
                // 0.1 units of the slot.
                transform.position += (targetIn - transform.position).normalized * speed * Time.deltaTime;
            }
        }
        else
        {
            if (Vector3.Distance(transform.position, targetOut) > .1f)
            {
                transform.position += (targetOut - transform.position).normalized * speed * Time.deltaTime;
            } else
            {
                // After destruction the QuestSystem slot reference compares equal to null, which
                // lets that slot be reused.
                Destroy(gameObject);
            }
        }
        
    }

    private void OnMouseDown()
    {
        // Clicks are ignored while paused.
        if (GameLogic.instance.isPause)
        {
            return;
        }

        // Only a visitor that has not been sent out can be selected.
        if(isIn)
        {
            QuestSystem.instance.SelectQuest(questIndex);
        }
    }
}
