/*
 * A vertical text menu driven by navigate and submit input. Start collects a TextMeshProUGUI from
 * each child and highlights the first by swapping its color gradient preset. Navigation moves the
 * highlight with wraparound, limited in rate by selectionTimer. Submit casts the selected index to
 * StartMenu and loads the matching scene or quits, so the child order must match the enum order.
 */
using UnityEngine;
using TMPro;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class SelectableMenu : MonoBehaviour
{
    public enum StartMenu
    {
        Tutorial,
        Play,
        Quit,
        Credits
    }

    public string playScene = "Terreno Prova";
    public string tutorialScene = "Tutorial";

    public string creditsScene = "Credits";

    public TMP_ColorGradient selectedGradient;
    /// <summary>
    /// The unselected gradient, taken from the first child, is restored to each item the highlight
    /// leaves.
    /// </summary>
    private TMP_ColorGradient previousGradient;

    TextMeshProUGUI[] children;

    private int selection;

    /// <summary>
    /// Minimum seconds between moves, so a held stick steps once per interval.
    /// </summary>
    public float selectionTimer = 1;
    private float timer;

    // Start is called before the first frame update
    void Start()
    {
        // Starting at selectionTimer means input is accepted from the first frame after Start.
        timer = selectionTimer;
        children = new TextMeshProUGUI[this.transform.childCount];
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Each child is expected to have a TextMeshProUGUI.
            children[i] = this.transform.GetChild(i).GetComponent<TextMeshProUGUI>();
        }
        previousGradient = children[0].colorGradientPreset;
        children[selection].colorGradientPreset = selectedGradient;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
    }

    void OnNavigate(InputValue value)
    {
        // Only the vertical axis is read, and values past ±0.5 count as a press.
        float input = value.Get<Vector2>().y;
        if (timer > selectionTimer)
        {
            // Down moves to the next item and wraps from last to first. With 4 items, index 3 goes
            // to 0.
            if (input < -0.5)
            {
                children[selection].colorGradientPreset = previousGradient;
                selection++;
                if (selection >= children.Length)
                {
                    selection = 0;
                }
                children[selection].colorGradientPreset = selectedGradient;
                // Resetting the timer starts the repeat delay again.
                timer = 0;
            }
            else if (input > 0.5)
            {
                // Up moves to the previous item and wraps from 0 to the last index.
                children[selection].colorGradientPreset = previousGradient;
                selection--;
                if (selection < 0)
                {
                    selection = children.Length - 1;
                }
                children[selection].colorGradientPreset = selectedGradient;
                timer = 0;
            }
        }

    }

    void OnSubmit()
    {
        // The index is cast straight to the enum: 0 is Tutorial, 1 Play, 2 Quit and 3 Credits.
        var pressed = (StartMenu)selection;
        switch (pressed)
        {
            // Indexes outside the enum do nothing.
            default:
                break;

            case StartMenu.Tutorial:
                GetComponent<SceneManager>().ChangeScene(tutorialScene);
                break;

            case StartMenu.Play:
                GetComponent<SceneManager>().ChangeScene(playScene);
                break;

            case StartMenu.Quit:
                // Application.Quit has no effect in the editor.
                Application.Quit();
                break;

            case StartMenu.Credits:
                GetComponent<SceneManager>().ChangeScene(creditsScene);
                break;

        }
    }
}
