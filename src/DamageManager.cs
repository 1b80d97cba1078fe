/*
 * Sets isDead, and never clears it, once currentDamage reaches maxDamage if useDeform is set,
 * otherwise once detachedParts reaches totalParts.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour
{
    public bool useDeform;
    public int totalParts;
    public int detachedParts;
    public float maxDamage;
    public float currentDamage;
    public bool isDead;

    void Update()
    {
        if (useDeform ? currentDamage >= maxDamage : detachedParts >= totalParts)
        {
            isDead = true;
        }
    }
}
