/*
 * Calls GameOver on the PauseMenu when a collider tagged Player enters this trigger. It uses the
 * Inspector reference, or else the Canvas PauseMenu.
 */
using UnityEngine;

public class OutOfBounds : MonoBehaviour
{
    [SerializeField]
    private PauseMenu pauseMenu;

    private void Awake()
    {
        if (!pauseMenu)
            pauseMenu = GameObject.Find("Canvas").GetComponent<PauseMenu>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player") {
            pauseMenu.GameOver();
        }
    }
}
