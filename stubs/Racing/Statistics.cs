// Small working replacement of the third-party racing kit's race statistics (the kit is not available here):
// follows its racer along the race path (the child nodes of RaceManager.pathContainer, in order, a closed
// loop). A node is passed when the racer crosses the plane through it, square to the way from the node
// before; currentNodeNumber is the node to reach next, lastPassedNode the one behind. RaceManager sets rank.
using UnityEngine;
using System.Collections.Generic;

public class Statistics : MonoBehaviour
{
    public int rank;
    public int currentNodeNumber;
    public Transform lastPassedNode;
    public bool isInSpiral;

    internal int passed;   // nodes passed since the start, laps included: the racer's progress
    List<Transform> nodes = new List<Transform>();

    void Start()
    {
        if (RaceManager.instance && RaceManager.instance.pathContainer)
            foreach (Transform t in RaceManager.instance.pathContainer.GetComponentsInChildren<Transform>())
                if (t != RaceManager.instance.pathContainer) nodes.Add(t);
        // The grid stands before the first node: the last node of the loop is behind it.
        if (nodes.Count > 0 && !lastPassedNode) lastPassedNode = nodes[nodes.Count - 1];
    }

    void Update()
    {
        if (nodes.Count == 0) return;
        Transform next = nodes[currentNodeNumber];
        Vector3 way = next.position - nodes[(currentNodeNumber + nodes.Count - 1) % nodes.Count].position;
        if (Vector3.Dot(transform.position - next.position, way) > 0)
        {
            lastPassedNode = next;
            currentNodeNumber = (currentNodeNumber + 1) % nodes.Count;
            passed++;
        }
    }

    // How far the racer still is from its next node (the closer, the further ahead among equals).
    internal float ToNextNode()
    {
        return nodes.Count == 0 ? 0 : Vector3.Distance(transform.position, nodes[currentNodeNumber].position);
    }
}
