using UnityEngine;

/// <summary>
/// Base class for anything PlayerInteract's camera ray can activate. Each subclass defines the
/// effect.
/// </summary>
public abstract class InteractableObject : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public abstract void ActivateObjectfunction();
}
