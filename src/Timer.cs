/*
 * Counts elapsed play time while not stopped and shows it as minutes and seconds.
 */
using TMPro;
using UnityEngine;

public class Timer : MonoBehaviour
{
    public TextMeshProUGUI compteur;
    
    private float timerValue;

    
    public bool isStopped;

    private void Update()
    {
        if (!isStopped)
        {
            
            timerValue += Time.deltaTime;
            DisplayTime(timerValue);
        }

    }


    private void DisplayTime(float timeToDisplay)
    {
    
        if (timeToDisplay < 0)
        {
            timeToDisplay = 0 ;
        }
        // For example, 125.7 seconds shows as 02:05, and negative input shows as 00:00.
        float minutes = Mathf.FloorToInt(timeToDisplay / 60);
        float seconds = Mathf.FloorToInt(timeToDisplay % 60);
        compteur.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }
    
    
    public void ResetTime()
    {
        timerValue = 0 ;
        DisplayTime(timerValue);
        // Resetting also restarts counting, unlike the stopped state set at scene start.
        isStopped = false;
    }
    
    public float GetScore()
    {
        return timerValue;
    }
}
