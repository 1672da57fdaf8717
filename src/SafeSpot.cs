/*
 * Lets player one or two, while standing in this trigger, reset their own countdown on the timer
 * script, then hides the spot until a cooldown counted down in Update ends.
 */
using UnityEngine;

public class SafeSpot : MonoBehaviour
{
    public GameOverTimer timerScript;

    public float unavailableSeconds;
    /// <summary>
    /// Seconds left before reuse; zero means available.
    /// </summary>
    public float unavailableCounter;    

    private Renderer renderer;

    void Awake(){
        renderer = GetComponent<Renderer>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(unavailableCounter > 0){
            unavailableCounter -= Time.deltaTime;
            // Clamped to zero so the OnTriggerStay check passes again.
            if(unavailableCounter <= 0){
                unavailableCounter = 0;
                renderer.enabled = true;
            }
        }
    }

    private void OnTriggerStay(Collider other){
        if(other.gameObject == timerScript.tempP1 || other.gameObject == timerScript.tempP2){
            if(unavailableCounter <= 0){
                if(other.gameObject == timerScript.tempP1){
                    timerScript.CountdownResetP1();
                }
                if(other.gameObject == timerScript.tempP2){
                    timerScript.CountdownResetP2();
                }
                // With unavailableSeconds 5, the spot stays hidden for about five seconds.
                unavailableCounter = unavailableSeconds;
                renderer.enabled = false;
            }
        }
    }
}
