// Stand-in for Realistic Car Controller (asset-store vehicle physics): the engine switch and the chase
// camera's settings that the game's scripts set. There is no physics: the values are only kept.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool engineRunning = true;

    /// <summary>0 stops the engine, 1 starts it.</summary>
    public void KillOrStartEngine(int state)
    {
        engineRunning = state == 1;
    }
}

public class RCCCarCamera : MonoBehaviour
{
    public float distance;
    public float height;
}
