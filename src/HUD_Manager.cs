/*
 * Runs a racing level's on-screen controls and finish screen. Pointer handlers set static flags
 * that other code can read, and each frame Update watches BodyTrigger.finish. Once the finish is
 * reached, it clears the driving flags and gets the level number from the scene name. It then
 * unlocks the next level, stores a best time in PlayerPrefs and swaps the game canvas for the
 * finish canvas with a message. NextLevel and BackPressed load scenes, while Restart and
 * CheckPoint only raise flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class HUD_Manager : MonoBehaviour
{

    /// <summary>
    /// Each input flag stays true from its press handler until the matching release handler clears
    /// it.
    /// </summary>
    public static bool left = false;
    public static bool right;
    public static bool accelerate;
    public static bool brake;
    public static bool restart;
    public static bool checkpoint;

    public Canvas gameCanvas;
    public Canvas finishCanvas;
    /// <summary>
    /// Set by SaveMyGame when a new best time is stored, and picks which finish message is shown.
    /// </summary>
    public bool highscore;

    private int CurrentLevel;
    /// <summary>
    /// CheckCurrentLevel matches scene names Level1 through Level20, so the final level is number
    /// 20.
    /// </summary>
    private int LevelAmount = 21;


    // Use this for initialization
    void Start()
    {
        // Resets the shared level timer whenever this scene starts.
        Controller.levelTime = 0f;
    }

    void Update()
    {
        if (BodyTrigger.finish)
        {
            // Clearing the inputs stops any held control from still driving the car after the
            // finish.
            left = false;
            right = false;
            accelerate = false;
            brake = false;

            CheckCurrentLevel();


            finishCanvas.gameObject.SetActive(true);
            // The text is found by its path after its canvas is switched on, because
            // GameObject.Find only returns active objects.
            Text win = GameObject.Find("GameObject/FinishCanvas/Win Text").GetComponent<Text>();

            if (highscore)
            {
                if (SceneManager.GetActiveScene().name == "Level20")
                {
                    win.text = "Congratulations Game Finnished! Cool HighScore " + Controller.levelTime.ToString("F1");
                } else
                {
                    win.text = "Cool HighScore " + Controller.levelTime.ToString("F1");
                }
                    
            }
            else
            {

                if (SceneManager.GetActiveScene().name == "Level20")
                {
                    // This branch shows the stored best time, which SaveMyGame may have just
                    // changed.
                    win.text = "Congratulations you Finnished: " + Controller.levelTime.ToString("F1")
                    + "\nHighScore \n" + PlayerPrefs.GetInt("Level" + CurrentLevel.ToString() + "_score");
                }
                else
                {
                    win.text = "Well Done: " + Controller.levelTime.ToString("F1")
                    + "\nHighScore \n" + PlayerPrefs.GetInt("Level" + CurrentLevel.ToString() + "_score");
                }
            }


            gameCanvas.gameObject.SetActive(false);
        }

    }

    public void CheckHighScore()
    {

    }

    //Move PlayerCar to the Left
    public void Left(BaseEventData eventData)
    {
        left = true; 
    }

    public void NotLeft(BaseEventData eventData)
    {
        left = false;
    }

    //Move PlayerCar to the Right
    public void Right(BaseEventData eventData)
    {
        right = true;
    }

    public void NotRight(BaseEventData eventData)
    {
        right = false; 
    }
    
    //Accelerate PlayerCar
    public void Accelerate(BaseEventData eventData)
    {
        accelerate = true;
    }

    public void NotAccelerate(BaseEventData eventData)
    {
        accelerate = false;
    }

    //Brake PlayerCar
    public void Brake(BaseEventData eventData)
    {
        brake = true;
    }

    public void NotBrake(BaseEventData eventData)
    {
        brake = false;
    }

    //Restart Level
    public void Restart()
    {
        restart = true;
    }

    //Go to last Checkpoint
    public void CheckPoint()
    {
        // The checkpoint flag is raised only while Controller.last is true.
        if (Controller.last)
        {
            checkpoint = true;
        }
    }

    //Check actual Level for Levelchange / saveing
    private void CheckCurrentLevel()
    {
        // For a scene named Level7, i = 7 matches, which sets CurrentLevel to 7 and saves.
        for (int i = 1; i < LevelAmount; i++)
        {

            if (Application.loadedLevelName == "Level" + i)
            {
                CurrentLevel = i;
                SaveMyGame();
            }
        }

    }

    //Unlock new Level and highscore if highscore is hit
    private void SaveMyGame()
    {
        int newLev = CurrentLevel + 1;

        // On Level20, newLev is 21, so no unlock is written and only the score is checked.
        if (newLev < LevelAmount)
        {

            PlayerPrefs.SetInt("Level" + newLev.ToString(), 1);

            float score = PlayerPrefs.GetInt("Level" + CurrentLevel.ToString() + "_score");

            // A stored 0 means no score yet, so any time under 1000 counts as a best.
            if (score == 0f)
            {
                score = 1000f;
            }

            if (Controller.levelTime < score)
            {
                highscore = true;
                // The time is saved as a truncated int, so 42.7 is stored as 42, and a later 42.5
                // is not lower.
                PlayerPrefs.SetInt("Level" + CurrentLevel.ToString() + "_score", (int)Controller.levelTime);

            }

        }
        else
        {

            float score = PlayerPrefs.GetInt("Level" + CurrentLevel.ToString() + "_score");

            if (score == 0f)
            {
                score = 1000f;
            }

            if (Controller.levelTime < score)
            {
                highscore = true;
                PlayerPrefs.SetInt("Level" + CurrentLevel.ToString() + "_score", (int)Controller.levelTime);

            }

        }
    }

    //Load the next level
    public void NextLevel()
    {

        // If no finish has set CurrentLevel, it is 0 and this loads Level1.
        int newLev = CurrentLevel + 1;

        SceneManager.LoadScene("Level" + newLev);

    }

    //Back to the Mainmenu
    public void BackPressed()
    {
        SceneManager.LoadScene("MainMenu");
    }

}
