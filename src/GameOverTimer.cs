/*
 * Runs two separate countdowns, one per player, and loads the game-over scene as soon as either
 * one reaches zero. In Awake it gives itself to each SafeSpot child of the safe-spot container, so
 * those spots hold a reference to this timer. The player spawners fill tempP1, tempP2 and the
 * canvas cameras. Once isCountdownOver is set, the countdowns stop and the reset methods do
 * nothing.
 */
using UnityEngine;

public class GameOverTimer : MonoBehaviour
{
    public string gameOverScene;
    public float timerSeconds;
    public float countdownP1;
    public float countdownP2;

    public GameObject safeSpotContainer;

    public bool isCountdownOver;

    public GameObject tempP1;
    public GameObject tempP2;

    public Canvas canvasP1;
    public Canvas canvasP2;

    void Awake()
    {
        foreach (Transform spot in safeSpotContainer.transform)
        {
            // Children without a SafeSpot component are skipped.
            if (spot.GetComponent<SafeSpot>() != null)
            {
                spot.GetComponent<SafeSpot>().timerScript = this;
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        CountdownResetP1();
        CountdownResetP2();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isCountdownOver)
        {
            if (countdownP1 > 0)
            {
                countdownP1 -= Time.deltaTime;
            }
            // Clamping stops the value below zero after the last subtraction. For example, 0.01 -
            // 0.016 becomes 0.
            if (countdownP1 < 0)
            {
                countdownP1 = 0;
            }

            if (countdownP2 > 0)
            {
                countdownP2 -= Time.deltaTime;
            }
            if (countdownP2 < 0)
            {
                countdownP2 = 0;
            }

            // Either player running out ends the game for both. The flag makes sure the scene
            // change happens only once.
            if (countdownP1 <= 0 || countdownP2 <= 0)
            {
                isCountdownOver = true;
                // Expects a SceneManager component on this same GameObject.
                GetComponent<SceneManager>().ChangeScene(gameOverScene);
            }
        }
    }

    public void CountdownResetP1()
    {
        // Resets after game over are ignored, so a countdown cannot restart.
        if (isCountdownOver) return;
        countdownP1 = timerSeconds;
    }

    public void CountdownResetP2()
    {
        if (isCountdownOver) return;
        countdownP2 = timerSeconds;
    }
}
