/*
 * Holds the flame-life count and the pause and end state that other scripts read and change. H
 * pauses by setting Time.timeScale to 0 and resumes with 1, though not once the game is over. R
 * reloads the scene only while frozen, and Escape quits. GameOver and Won freeze time and show the
 * end text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public int flameLives;
    public GameObject player;
    public Text flameText;
    public Text endGame;
    float wait;
    bool over;
    public bool freeze;
    public float counter = 3.0f;


    // Start is called before the first frame update
    void Start()
    {
        flameLives = 5;
        flameText.text = "Lives: " + flameLives;
        over = false;
        freeze = false;
    }

    // Update is called once per frame
    void Update()
    {
        #region Time_Off

        if (Input.GetKeyDown(KeyCode.H))
        {
            if (Time.timeScale == 1.0f)
            {
                Time.timeScale = 0f;
                freeze = true;
                endGame.text = "PAUSED";
            }
            else if (Time.timeScale == 0.0f && !over)
            {
                Time.timeScale = 1f;
                freeze = false;
                endGame.text = " ";
            }
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            if (freeze)
            {
                // Time.timeScale is global rather than per scene, so it has to be set back to 1
                // here or the reloaded scene would start frozen.
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                Time.timeScale = 1f;
                over = false;
                freeze = false;
            }
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }


        #endregion
    }

    public void LostALife()
    {
        flameLives -= 1;
        flameText.text = "Lives: " + flameLives;
        // Only a count of exactly zero ends the game, so the step from 1 to 0 triggers it.
        if (flameLives == 0)
        {
            GameOver("The fire died out");
        }
    }

    public void GetALife()
    {
        // Caps lives at 5, the Start value; a call at 5 changes nothing.
        if (flameLives < 5)
        {
            flameLives += 1;
            flameText.text = "Lives: " + flameLives;
        }
    }

    public void GameOver(string why)
    {
        over = true;
        freeze = true;
        Time.timeScale = 0f;
        flameLives = 0;
        flameText.text = "Lives: " + flameLives;
        endGame.text =  "GAME OVER\n" + why + "\n Press R to restart or Esc to exit";
    }

    public void Won()
    {
        over = true;
        freeze = true;
        Time.timeScale = 0f;
        endGame.text = "YOU WIN!!!! \n Press R to restart or Esc to exit";
    }
}
