/*
 * Shows a left or right arrow on one player's UI when the other player is outside a cone in front
 * of them. Start reads both player objects from the GameOverTimer on the Singleton and hides both
 * arrows, so the spawners must have filled those fields first. Each frame it flattens the facing
 * direction and the offset to the other player onto the horizontal plane. It then takes their
 * signed angle around world up and sets each arrow's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class Indicator : MonoBehaviour
{
    public enum Direction
    {
        LEFT,
        RIGHT
    }

    public GameObject player1;

    public GameObject player2;

    public Player player;

    public Image indicatorLeft;

    public Image indicatorRight;

    /// <summary>
    /// Half-width of the no-arrow cone, in degrees. The other player counts as in view when the
    /// signed angle is between minus and plus this value and they are ahead.
    /// </summary>
    [Range(0, 360)] public float triggerAngle;

    // Start is called before the first frame update
    void Start()
    {
        // Relies on PlayerSpawner Awake having already set tempP1 and tempP2.
        GameOverTimer timerScript = Singleton.instance.GetComponent<GameOverTimer>();
        player1 = timerScript.tempP1;
        player2 = timerScript.tempP2;
        ChangeAlpha(Direction.LEFT, 0);
        ChangeAlpha(Direction.RIGHT, 0);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 otherPlayerPos;
        Vector3 forwardPlayer;

        //set the two player objects according to the player that has this script
        if (player == Player.Player1)
        {
            otherPlayerPos = player2.transform.position - player1.transform.position;
            // Dropping y ignores any height difference, so only the horizontal bearing matters.
            otherPlayerPos = new Vector3(otherPlayerPos.x, 0, otherPlayerPos.z);
            forwardPlayer = new Vector3(player1.transform.forward.x, 0, player1.transform.forward.z);
        }
        else
        {
            otherPlayerPos = player1.transform.position - player2.transform.position;
            otherPlayerPos = new Vector3(otherPlayerPos.x, 0, otherPlayerPos.z);
            forwardPlayer = new Vector3(player2.transform.forward.x, 0, player2.transform.forward.z);
        }

        // The angle is positive when the other player is to the right. For example, forward
        // (0,0,1) against offset (1,0,0) gives 90.
        float angle = Vector3.SignedAngle(forwardPlayer, otherPlayerPos, Vector3.up);
        // A positive dot product means the other player is ahead rather than behind.
        float angleDot = Vector3.Dot(forwardPlayer, otherPlayerPos);
        // When no branch matches, for example an angle exactly equal to triggerAngle, both arrows
        // keep their previous alpha.
        if (angle < triggerAngle && angle > -triggerAngle && angleDot > 0)
        {
            ChangeAlpha(Direction.LEFT, 0);
            ChangeAlpha(Direction.RIGHT, 0);
        }
        else if (angle > triggerAngle && angle < 180)
        {
            ChangeAlpha(Direction.RIGHT, 1);
            ChangeAlpha(Direction.LEFT, 0);
        }
        else if (angle < -triggerAngle && angle > -180)
        {
            ChangeAlpha(Direction.LEFT, 1);
            ChangeAlpha(Direction.RIGHT, 0);
        }
    }


    /// <summary>
    /// Only the alpha channel changes; the image's RGB color is kept.
    /// </summary>
    private void ChangeAlpha(Direction direction, float alpha)
    {
        if (direction == Direction.LEFT)
        {
            Color col = indicatorLeft.color;
            col.a = alpha;
            indicatorLeft.color = col;
        }
        else if (direction == Direction.RIGHT)
        {
            Color col = indicatorRight.color;
            col.a = alpha;
            indicatorRight.color = col;
        }
    }
}
