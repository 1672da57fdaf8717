/*
 * A switch that flips an on/off state on each interaction and recolors one part's material to
 * match. It raises a bool event with the new state so listeners can react.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A concrete subclass of UnityEvent&lt;bool&gt;, so the event can be serialized and wired up in
/// the inspector.
/// </summary>
[System.Serializable]
public class SwitchToggleEvent : UnityEvent<bool> { }

public class InteractableSwitch : InteractableObject
{
    [SerializeField] private SwitchToggleEvent onToggle = new SwitchToggleEvent();
    [SerializeField] private bool switchOn;
    public Color colorOff;
    public Color colorOn;
    public GameObject colorChangingPart;
    private Material buttonMaterial;

    void Awake()
    {
        // Reading .material gives this renderer its own material instance, so recoloring it leaves
        // other objects alone.
        buttonMaterial = colorChangingPart.GetComponent<Renderer>().material;
        changeSwitchState(switchOn);
        // Fires once at load so listeners start in sync with the serialized initial state.
        onToggle.Invoke(switchOn);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void ActivateObjectfunction()
    {
        changeSwitchState(!switchOn);
        onToggle.Invoke(switchOn);
    }

    void changeSwitchState(bool on)
    {
        switchOn = on;
        if (on)
        {
            // Sets the shader's _BaseColor property to the on or off color.
            buttonMaterial.SetColor("_BaseColor", colorOn);
        }
        else
        {
            buttonMaterial.SetColor("_BaseColor", colorOff);
        }
    }
}
