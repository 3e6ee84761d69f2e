// Small working replacement of the third-party racing kit's race manager (the kit is not available here):
// holds the race path and the AI racers (CC, handed over by CarPositionSystem), ranks every racer with a
// Statistics each frame along the path (most nodes passed first, then nearest to its next node), and respawns racers
// (the racer then gets the message Respawned).
using UnityEngine;
using System.Collections;
using System.Linq;

public class RaceManager : MonoBehaviour
{
    public static RaceManager instance;
    public Transform pathContainer;   // the race path: its children are the nodes, in order
    public CarAIController[] CC = new CarAIController[0];

    void Awake()
    {
        instance = this;
    }

    void LateUpdate()
    {
        if (!pathContainer) return;
        Statistics[] order = FindObjectsOfType<Statistics>().OrderByDescending(s => s.passed).ThenBy(s => s.ToNextNode()).ToArray();
        for (int i = 0; i < order.Length; i++) order[i].rank = i + 1;
    }

    // After the delay the racer stands on the node, facing the next node of the path, at rest.
    public void RespawnRacer(Transform racer, Transform node, float delay)
    {
        StartCoroutine(Respawn(racer, node, delay));
    }

    IEnumerator Respawn(Transform racer, Transform node, float delay)
    {
        if (delay > 0) yield return new WaitForSeconds(delay);
        racer.position = node.position;
        if (node.parent && node.parent.childCount > 1)
        {
            Vector3 way = node.parent.GetChild((node.GetSiblingIndex() + 1) % node.parent.childCount).position - node.position;
            way.y = 0;
            if (way != Vector3.zero) racer.rotation = Quaternion.LookRotation(way);
        }
        Rigidbody body = racer.GetComponent<Rigidbody>();
        if (body)
        {
            body.velocity = Vector3.zero;
            body.angularVelocity = Vector3.zero;
        }
        racer.SendMessage("Respawned", null, SendMessageOptions.DontRequireReceiver);
    }
}
