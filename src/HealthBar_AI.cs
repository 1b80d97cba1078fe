/*
 * Drives a slider showing the health of the AI vehicle whose DamageManager sits on the parent.
 * After a 0.3 s wait the slider range is set from either the part count or maxDamage, depending on
 * useDeform. While the game runs, Update mirrors remaining health. On death it reports to
 * ArenaEndlessManager and deactivates itself, which stops further Updates, so the report happens
 * once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HealthBar_AI : MonoBehaviour
{
    public DamageManager ai;
    public Slider aislider;
    public int totalAIParts;
    public bool isDead;
    public bool useDeform;

    void Start()
    {
        ai = transform.parent.GetComponent<DamageManager>();
        useDeform = ai.useDeform;
        StartCoroutine(PrepareAI());

        isDead = false;
        
    }

    IEnumerator PrepareAI()
    {

        // The totals are read only after this delay, so values the DamageManager sets in that time
        // are seen.
        yield return new WaitForSeconds(.3f);
        totalAIParts = ai.totalParts;
        if (!useDeform)
        {
            aislider.maxValue = totalAIParts;
            aislider.value = totalAIParts;
        }

        if (useDeform)
        {
            aislider.maxValue = ai.maxDamage;
            aislider.value = ai.maxDamage;

        }
    }

    void Update()
    {
       
           if (ALRORIOSingleton<GameManager>.I.inGame)
            {
            if (!ai.isDead)
            {
                if (!useDeform)
                {
                        // For example, 10 parts with 3 detached shows 7.
                        aislider.value = totalAIParts - ai.detachedParts;
                }


                if (useDeform)
                {
                         // For example, maxDamage 100 and currentDamage 40 shows 60.
                         aislider.value = ai.maxDamage- ai.currentDamage;
                    
                }
            }
            
                if (ai.isDead)
                {
                
                Debug.Log("AI DIED???");
                    ALRORIOSingleton<SimulatorManager>.I.gameObject.GetComponent<ArenaEndlessManager>().AI_Died(ai.gameObject);
                    gameObject.SetActive(false);
                    
                }
            }
    
    }

}
