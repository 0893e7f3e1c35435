using UnityEngine;

public class AnimationHandeler : MonoBehaviour
{
    [SerializeField]
    private GameObject characterSprieGO;

    [SerializeField]
    private Timer timer;

    [Space(10)]
    [SerializeField]
    private RuntimeAnimatorController corupt0;

    [Space(10)]
    [SerializeField]
    private RuntimeAnimatorController corupt1;

    [Space(10)]
    [SerializeField]
    private RuntimeAnimatorController corupt2;

    [Space(10)]
    [SerializeField]
    private RuntimeAnimatorController corupt3;

    private Animator characterAnimator;

    private bool usingCorupt0;
    private bool usingCorupt1;
    private bool usingCorupt2;
    private bool usingCorupt3;

    /// <summary>
    /// The Timer is always taken from "Canvas", overriding any value set in the inspector.
    /// </summary>
    private void Awake()
    {
        characterAnimator = characterSprieGO.GetComponent<Animator>();
        timer = GameObject.Find("Canvas").GetComponent<Timer>();
    }

    /// <summary>
    /// Each stage fires once, and only after the one before it, so at most one controller change
    /// happens per step; with 25 seconds left it takes four steps to reach corupt3, passing
    /// through corupt0, corupt1 and corupt2 first.
    /// </summary>
    private void FixedUpdate()
    {
        if (usingCorupt3 is false && usingCorupt2 && timer.curentTime <= 30f)
        {
            usingCorupt3 = true;
            characterAnimator.runtimeAnimatorController = corupt3;

            Debug.Log(".5 minute left");
        }
        else if (usingCorupt2 is false && usingCorupt1 && timer.curentTime <= 60f)
        {
            usingCorupt2 = true;
            characterAnimator.runtimeAnimatorController = corupt2;

            Debug.Log("1 minute left");
        }
        else if (usingCorupt1 is false && usingCorupt0 && timer.curentTime <= 120f)
        {
            usingCorupt1 = true;
            characterAnimator.runtimeAnimatorController = corupt1;

            Debug.Log("2 minutes left");
        }
        else if (usingCorupt0 is false)
        {
            usingCorupt0 = true;
            characterAnimator.runtimeAnimatorController = corupt0;
        }
    }

    public void MovAnimation()
    {
        characterAnimator.Play("");
    }
}
