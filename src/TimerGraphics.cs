using UnityEngine;
using UnityEngine.UI;

public enum Player
{
    Player1,
    Player2
}

public class TimerGraphics : MonoBehaviour
{
    public Player player;
    private float maxTimer;
    private GameOverTimer timer;
    private Image image;

    // Start is called before the first frame update
    void Start()
    {
        timer = Singleton.instance.GetComponent<GameOverTimer>();
        image = GetComponent<Image>();
        maxTimer = timer.timerSeconds;
    }

    // Update is called once per frame
    void Update()
    {
        Color col = image.color;
        // Alpha = (1 − remaining/max)^2.5 stays faint early and rises steeply near zero. For
        // example, half the time left gives 0.5^2.5 ≈ 0.18.
        col.a = (player == Player.Player1) ? Mathf.Pow(1 - (timer.countdownP1 / maxTimer), 2.5f) : Mathf.Pow(1 - (timer.countdownP2 / maxTimer), 2.5f);
        image.color = col;
    }
}
