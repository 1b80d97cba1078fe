// Stand-in for the vehicle physics plugin, not the plugin: records and logs a repair; no physics.
using UnityEngine;

namespace EVP
{
    public class VehicleDamage : MonoBehaviour
    {
        internal int lastRepair;

        public void RepairReset(int repairLevel)
        {
            lastRepair = repairLevel;
            Debug.Log("Vehicle repaired, level " + repairLevel);
        }
    }
}
