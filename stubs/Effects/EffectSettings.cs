// Small working replacement of the third-party effects kit's settings component (the kit is not available here):
// the effect faces its Target every frame.
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    public GameObject Target;

    void Update()
    {
        if (Target) transform.LookAt(Target.transform);
    }
}
