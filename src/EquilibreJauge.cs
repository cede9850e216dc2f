/*
 * Drives two fill gauges, one for flowers and one for mushrooms, from plant counts and detects the
 * win. UpdateFill keeps the counts, rejects changes that would exceed maxPlants or go negative,
 * and queues a Fill animation for each gauge. Two coordinator coroutines started in Start each run
 * their own queue one animation at a time, so rapid changes animate in order. Update compares each
 * fill with its required share of maxPlants within TestManager's margin and reports the win.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquilibreJauge : MonoBehaviour
{
    public Image flowerMask;
    public Image shroomMask;

    public TextMeshProUGUI flowerPerc;
    public TextMeshProUGUI shroomPerc;

    public float fillSpeed; // increment du fill a chaque frame

    /// <summary>
    /// Total plant slots and the 100% mark of both gauges, set from the start value's y in
    /// SetStartingValue.
    /// </summary>
    private int maxPlants; // savoir en cb il faut 100% pour la jauge

    public int flowerCount; // compte actuel de plante
    public int shroomCount; // compte actuel de plante

    [Header("Requirement")]
    [SerializeField]
    private float flowerAmountRequired; // requirement pour remplir la jauge a 100%
    [SerializeField]
    private float shroomAmountRequired; // requirement pour remplir la jauge a 100%

    [Header("Current values")]
    public int amountF;
    public int amountS;
    public float flowerFill;
    public float shroomFill;

    private Queue<IEnumerator> coroutineQueueFlower  = new Queue<IEnumerator>();
    private Queue<IEnumerator> coroutineQueueShroom  = new Queue<IEnumerator>();
    
    private void Start()
    {
        // lance la file de la fleur
        StartCoroutine("CoroutineCoordinatorFlower");
        // lance la file du shroom
        StartCoroutine("CoroutineCoordinatorShroom");
    }

    private void Update()
    {
        flowerFill = flowerMask.fillAmount;
        shroomFill = shroomMask.fillAmount;
        // si les jauges atteignent le requirement alors c'est gagné !
        if (Mathf.Abs(flowerMask.fillAmount - flowerAmountRequired/maxPlants) <= TestManager.Instance.marge && Mathf.Abs(shroomMask.fillAmount - shroomAmountRequired/maxPlants) <= TestManager.Instance.marge)
        {
            TestManager.Instance.Won();
            // Stops the coordinators started by name, so the gauges stay as they were at the win.
            StopCoroutine("CoroutineCoordinatorFlower");
            StopCoroutine("CoroutineCoordinatorShroom");
        }
    }

    public bool CheckValue()
    {
        Vector3 value = TestManager.Instance.equilibreRequis;
        // Each part passes when its value is within marge of the target; the middle part is the
        // free slots, maxPlants minus both counts, compared with y.
        bool wasF = flowerCount == value.x || flowerCount <= value.x + TestManager.Instance.marge && flowerCount >= value.x - TestManager.Instance.marge;
        bool wasT = maxPlants - (flowerCount + shroomCount) == value.y || maxPlants - (flowerCount + shroomCount) <= value.y + TestManager.Instance.marge && maxPlants - (flowerCount + shroomCount) >= value.y - TestManager.Instance.marge;
        bool wasS = shroomCount == value.z || shroomCount <= value.z + TestManager.Instance.marge && shroomCount >= value.z - TestManager.Instance.marge;
        return wasF && wasT && wasS;
    }
    
    #region Coroutines
    
    IEnumerator CoroutineCoordinatorFlower()
    {
        while (true)
        {
            // Runs queued Fills one after another, each to completion, and polls again next frame
            // when the queue is empty.
            while (coroutineQueueFlower.Count > 0)
            {
                yield return StartCoroutine(coroutineQueueFlower.Dequeue());
            }
            yield return null;
        }
    }
    IEnumerator CoroutineCoordinatorShroom()
    {
        while (true)
        {
            while (coroutineQueueShroom.Count > 0)
            {
                yield return StartCoroutine(coroutineQueueShroom.Dequeue());
            }
            yield return null;
        }
    }
    #endregion

    #region Values Modifications

    public void SetStartingValue(Vector3 values)
    {
        maxPlants = (int)values.y;
        
        flowerMask.fillAmount = 0;
        shroomMask.fillAmount = 0;
        // x and z are percentages; for example, 25% of 12 slots requires 3 plants.
        flowerAmountRequired = (TestManager.Instance.equilibreRequis.x / 100) * maxPlants;
        shroomAmountRequired = (TestManager.Instance.equilibreRequis.z / 100) * maxPlants;
        
    }
    public void SetFill(int amountFlower, int amountShroom)
    {
        // Turns absolute counts into deltas; for example, a target of 5 with 3 already counted
        // adds 2.
        var flowerToAdd = amountFlower - flowerCount;
        var shroomToAdd = amountShroom - shroomCount;
        
        UpdateFill(flowerToAdd, shroomToAdd);
    }
    public void UpdateFill(int amountFlower, int amountShroom)
    {
        // ici on check si lors de l'ajout de la valeur on ne fait pas deborder les lignes de la jauge
        if (amountFlower + flowerCount + amountShroom + shroomCount > maxPlants || amountFlower + flowerCount <0 || amountShroom + shroomCount <0)
            return;

        // on clamp les values ici pour pas qu'on depasse l'index de plante
        flowerCount = Mathf.Clamp(flowerCount + amountFlower, 0, maxPlants);
        shroomCount = Mathf.Clamp(shroomCount + amountShroom, 0, maxPlants);


        
        Debug.Log(shroomCount);
        // Each Fill animates from the old count (the new count minus the delta) to the new count.
        // A zero delta still queues a single step that redraws the value and refreshes the labels.
        if (amountFlower < 0)
        {
            coroutineQueueFlower.Enqueue(Fill(flowerCount - amountFlower, flowerCount, -fillSpeed, true, flowerMask));

        }
        else
        {
            coroutineQueueFlower.Enqueue(Fill(flowerCount - amountFlower, flowerCount, fillSpeed, false, flowerMask));

        }
        
        
        if (amountShroom < 0)
        {
            coroutineQueueShroom.Enqueue(Fill(shroomCount - amountShroom, shroomCount, -fillSpeed, true, shroomMask));

        }
        else
        {
            coroutineQueueShroom.Enqueue(Fill(shroomCount - amountShroom, shroomCount, fillSpeed, false, shroomMask));

        }
        
    }


    #endregion

    #region Coroutines
    
    /// <summary>
    /// Moves amount by speed each frame until it passes count, writing amount/maxPlants to the
    /// mask. From 3 to 4 at speed 0.25 with 10 slots, it shows 0.3, 0.325, 0.35, 0.375 and 0.4.
    /// When speed does not divide the gap evenly, the last value shown is the last step before
    /// overshooting.
    /// </summary>
    IEnumerator Fill(float amount, float count , float speed, bool isNeg, Image mask)
    {
        if (isNeg)
        {
            while (amount >= count)
            {
                mask.fillAmount = amount/maxPlants;
                amount += speed;
                yield return null;
            }
            
        }
        else
        {
            while (amount <= count)
            {
                mask.fillAmount = amount/maxPlants;
                amount += speed;
                yield return null;
            }
        }
        

        // Both labels refresh from both masks, whichever gauge just finished.
        flowerPerc.text = ((int)(flowerMask.fillAmount * 100)) + "%" ;
        shroomPerc.text = ((int)(shroomMask.fillAmount * 100)) + "%" ;
    }
    #endregion

    public void ResetLevel()
    {
        // Restores maxPlants, the required amounts and empty fills before restarting the
        // coordinators.
        SetStartingValue(TestManager.Instance.startValue);
        
        // Stops the running pair of coordinators before starting a new one on the same queues.
        StopCoroutine("CoroutineCoordinatorFlower");
        StopCoroutine("CoroutineCoordinatorShroom");
        StartCoroutine("CoroutineCoordinatorFlower");
        StartCoroutine("CoroutineCoordinatorShroom");
    }

    public Vector2 GetCount()
    {
        return new Vector2(flowerCount, shroomCount);
    }

    public void Win()
    {
        // Sets both counts to the required amounts, truncated to whole plants, so the gauges
        // animate to the winning state.
        SetFill((int)flowerAmountRequired,(int) shroomAmountRequired);
    }
}
