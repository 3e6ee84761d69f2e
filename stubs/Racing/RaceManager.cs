// Small working replacement of the third-party racing kit's race manager (the kit is not available here).
using UnityEngine;

public class RaceManager : MonoBehaviour
{
    public static RaceManager instance;
    public CarAIController[] CC = new CarAIController[0];

    public void RespawnRacer(Transform racer, Transform node, float delay) { }
}
