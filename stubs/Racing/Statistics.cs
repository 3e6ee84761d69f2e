// Small working replacement of the third-party racing kit's race statistics (the kit is not available here).
using UnityEngine;

public class Statistics : MonoBehaviour
{
    public int rank;
    public int currentNodeNumber;
    public Transform lastPassedNode;
    public bool isInSpiral;
}
