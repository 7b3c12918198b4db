using UnityEngine;

/// <summary>
/// Has its [Inject] properties set when it wakes; GameRoot registers the parts in its own Awake,
/// first in the scene.
/// </summary>
public class MonoInjected : MonoBehaviour
{
    protected virtual void Awake()
    {
        EasyInjector.Instance.Inject(this);
    }
}
