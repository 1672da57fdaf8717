/*
 * A tutorial slideshow over this object's child images. Start hides all of them except the first,
 * and each submit shows the next one. Submitting on the last image returns to the menu scene
 * through the Singleton's SceneManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class Tutorial : MonoBehaviour
{
    public enum Player
    {
        Player1,
        Player2
    }

    public string menuScene = "Menu";

    public Player player;
    int selection;
    Image[] children;

    // Start is called before the first frame update
    void Start()
    {
        children = new Image[this.transform.childCount];
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Each child must have an Image component.
            children[i] = this.transform.GetChild(i).GetComponent<Image>();
        }
        ShowOneTutorial(0);
    }

    /// <summary>
    /// Hides every child by setting its alpha to zero, then shows only the one at index.
    /// </summary>
    void ShowOneTutorial(int index)
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            SetAlpha(0, i);
        }
        SetAlpha(1, index);
    }

    void SetAlpha(float alpha, int index)
    {
        Color newcol = children[index].color;
        newcol.a = alpha;
        children[index].color = newcol;
    }

    public void OnSubmit()
    {
        selection++;
        // With 3 slides, the third submit makes selection 3 and loads the menu instead of showing
        // a slide.
        if (selection >= this.transform.childCount)
        {
            Singleton.instance.GetComponent<SceneManager>().ChangeScene(menuScene);
        }
        else
        {
            ShowOneTutorial(selection);
        }
    }

}
