/*
 * Swaps the sprite on every object tagged CollorChange in stages as the Canvas Timer runs down,
 * and at the last stage turns their polygon colliders into triggers.
 */
using UnityEngine;

public class RothsOfDeth : MonoBehaviour
{
    [SerializeField]
    private Sprite[] coruptions;

    private Timer timer;

    private GameObject[] collorChange_GOs;

    private bool usingCorupt0;
    private bool usingCorupt1;
    private bool usingCorupt2;
    private bool usingCorupt3;

    private void Awake()
    {
        timer = GameObject.Find("Canvas").GetComponent<Timer>();

        collorChange_GOs = GameObject.FindGameObjectsWithTag("CollorChange");
    }

    private void FixedUpdate()
    {
        // Each pass of this loop can move the stages on by one, so a single fixed step moves them
        // on by up to one stage per tagged object. With three objects and 50 seconds left, the
        // first step reaches stage 2 and the next reaches stage 3; with no tagged objects, nothing
        // changes.
        foreach (GameObject obj in collorChange_GOs) {
            if (usingCorupt3 is false && usingCorupt2 && timer.curentTime <= 60f)
            {
                usingCorupt3 = true;
                MakeDeadly();
                ChangeSpriteTo(coruptions[3]);

                Debug.Log(".5 minute left");
            }
            else if (usingCorupt2 is false && usingCorupt1 && timer.curentTime <= 90f)
            {
                usingCorupt2 = true;
                ChangeSpriteTo(coruptions[2]);

                Debug.Log("1 minute left");
            }
            else if (usingCorupt1 is false && usingCorupt0 && timer.curentTime <= 120f)
            {
                usingCorupt1 = true;
                ChangeSpriteTo(coruptions[1]);

                Debug.Log("2 minutes left");
            }
            else if (usingCorupt0 is false)
            {
                usingCorupt0 = true;
                ChangeSpriteTo(coruptions[0]);
            }
        }
    }

    private void ChangeSpriteTo(Sprite sprite)
    {
        foreach (GameObject obj in collorChange_GOs) {
            obj.GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }

    /// <summary>
    /// Trigger colliders stop blocking bodies and report contacts as trigger events instead.
    /// </summary>
    private void MakeDeadly() {
        foreach (GameObject obj in collorChange_GOs) {
            obj.GetComponent<PolygonCollider2D>().isTrigger = true;
        }
    }
}
