/*
 * Acts as the central per-scene controller, reached through a static Instance. It routes plant
 * count changes to the gauge, handles win, reset, quit and level change, and runs the screen
 * fades. Start sets the gauge's start values, stops the timer and fades in from black. The timer
 * starts only once FadeOut ends, which on a first level waits for FinishTutoriel. ResetGame and
 * GoToNextLevel both end by loading a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class TestManager : MonoBehaviour
{
    public static TestManager Instance { get; private set; }
    
    public Timer timer;
    public EquilibreJauge equilibreJauge;
    public RestartRope restartButton;

    public GameObject victoryScreen;
    public TextMeshProUGUI scoreText;
    
    public GameObject tutorialScreen;

    public TextMeshProUGUI flowerPerc;
    public TextMeshProUGUI shroomPerc;
    
    public bool hasStarted;

    private int score;
    
    [Header("Fleur Terre Champi")]
    public Vector3 equilibreRequis;
    
    /// <summary>
    /// Tolerance for the win test, compared directly with fill ratios from 0 to 1.
    /// </summary>
    [Range(0f, 1f)]
    public float marge;

    /// <summary>
    /// The gauge reads only y, as the total number of plant slots.
    /// </summary>
    public Vector3 startValue;
    
    [Header("Modif")]
    public int flowerToAdd;
    public int shroomToAdd;

    [Header("Tutoriel")]
    [SerializeField]
    private bool isFirstLevel;
    
    [Header("Confetti particle")]
    public GameObject flowerParticle;
    public GameObject shroomParticle;
    
    private void Awake()
    {
        // A second instance logs an error and leaves Instance pointing at the first.
        if (Instance != null)
        {
            Debug.LogError("There is more than one instance!");
            return;
        }
        
        Instance = this;
    }

    void Start()
    {
        
        equilibreJauge.SetStartingValue(startValue);
        // The timer stays stopped through the opening fade and the tutorial; FadeOut starts it.
        timer.isStopped = true;
        
        // Starts above full opacity, at 1.1, so the screen holds black briefly. After a 2 second
        // wait, alpha falls 0.01 per frame to just under 0.5.
        StartCoroutine(FadeOutTo(1.1f,0.5f));
        
        flowerPerc.text = equilibreRequis.x + "%";
        shroomPerc.text = equilibreRequis.z + "%";
    }

    public void GrowFlower(int amount)
    {
        equilibreJauge.UpdateFill(amount,0);
    }

    public void GrowShroom(int amount)
    {
        equilibreJauge.UpdateFill( 0, amount);
    }

    public void SetFlowerAndShroom(int amount, int shroom)
    {
       equilibreJauge.SetFill(amount, shroom);
    }

    public void Win()
    {
        equilibreJauge.Win();
    }

    public void Won()
    {
        // The score shown is the timer's display text at the moment of winning.
        scoreText.text = timer.compteur.text;
        timer.isStopped = true;
        victoryScreen.SetActive(true);
        
        flowerParticle.SetActive(true);
        shroomParticle.SetActive(true);
    }
    
    
    
    public void ResetGame()
    {
        timer.ResetTime();
        equilibreJauge.SetStartingValue(startValue);
        restartButton.StartFade();
        victoryScreen.SetActive(false);

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void QuitGame()
    {
        Debug.Log("quit");
        Application.Quit();
    }

    public void GoToNextLevel()
    {
        StartCoroutine("FadeIn");
    }
    
    void LoadNextLevel()
    {
        string temp = SceneManager.GetActiveScene().name;
        // Parses the last character of the scene name; a name not ending in a digit throws here,
        // before any load.
        int nb = int.Parse(temp.Substring(temp.Length - 1));
     
        Debug.Log(SceneManager.GetActiveScene().path);
        
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void FinishTutoriel()
    {
        isFirstLevel = false;
    }
    
    

    public IEnumerator FadeOutTo(float from, float limit)
    {
        restartButton.blackScreen.gameObject.SetActive(true);

        
        var tempColor = restartButton.blackScreen.color;
        tempColor.a = from;
        restartButton.blackScreen.color = tempColor;
        
        yield return new WaitForSeconds(2);
        
        while (tempColor.a >= limit )
        {
            tempColor.a -= 0.01f;
            restartButton.blackScreen.color = tempColor;
            yield return null;
        }


        if (isFirstLevel)
        {
            tutorialScreen.gameObject.SetActive(true);

            // Waits each frame until FinishTutoriel clears the flag.
            while (isFirstLevel)
            {
                yield return null;
            }

            StartCoroutine("FadeOut");
        }
        else
        {
            StartCoroutine("FadeOut");
        }

        

    }
    IEnumerator FadeOut()
    {
        var tempColor = restartButton.blackScreen.color;
        
        tutorialScreen.gameObject.SetActive(false);
        
        // Continues from the current alpha, near 0.5, down below zero at 0.01 per frame, then
        // hides the overlay and starts the timer.
        while (tempColor.a >= 0 )
        {
            tempColor.a -= 0.01f;
            restartButton.blackScreen.color = tempColor;
            yield return null;
        }
        
        restartButton.blackScreen.gameObject.SetActive(false);
        
        hasStarted = true;
        timer.isStopped = false;
    }
    
    public IEnumerator FadeIn()
    {
        restartButton.blackScreen.gameObject.SetActive(true);
        
        var tempColor = restartButton.blackScreen.color;
        tempColor.a = 0;
        restartButton.blackScreen.color = tempColor;
        
        // Darkens from clear to 1.1 at 0.01 per frame, over about 110 frames, before loading the
        // next level by build index.
        while (tempColor.a < 1.1f )
        {
            tempColor.a += 0.01f;
            restartButton.blackScreen.color = tempColor;
            yield return null;
        }
        restartButton.blackScreen.gameObject.SetActive(false);
        
        LoadNextLevel();
    }
    
}
