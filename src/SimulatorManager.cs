using UnityEngine;

// Its object carries the arena's ArenaEndlessManager and PowerUpManager.
public class SimulatorManager : ALRORIOSingleton<SimulatorManager>
{
}
