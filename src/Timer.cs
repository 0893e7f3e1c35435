/*
 * Counts down from timerMinut minutes on each fixed step and writes the time left as mm:ss to a
 * TextMeshPro label. Once the time drops below zero, it calls GameOver on this object's PauseMenu.
 */
using TMPro;
using UnityEngine;

public class Timer : MonoBehaviour
{
    [SerializeField]
    private GameObject timer;

    [SerializeField]
    private int timerMinut;

    public float curentTime;

    private TextMeshProUGUI timerText;

    private void Awake()
    {
        if (!timer)
            timer = GameObject.Find("Timer");

        // Converts minutes to seconds in place, so Reset restores the same number of seconds, e.g.
        // 3 becomes 180.
        timerMinut *= 60;

        curentTime = timerMinut;

        timerText = timer.GetComponent<TextMeshProUGUI>();
    }

    private void FixedUpdate()
    {
        if (curentTime >= 0)
            UpdateTimer();
        else gameObject.GetComponent<PauseMenu>().GameOver();
    }

    private void UpdateTimer()
    {
        curentTime -= Time.deltaTime;

        // Clamping at zero makes the last display 00:00; 125.4 seconds shows as 02:05.
        int minut = Mathf.FloorToInt(Mathf.Max(curentTime, 0) / 60);
        int sekund = Mathf.FloorToInt(Mathf.Max(curentTime, 0) % 60);

        timerText.text = string.Format("{0:00}:{1:00}", minut, sekund);
    }

    public void Reset()
    {
        curentTime = timerMinut;
    }
}
