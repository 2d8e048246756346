/*
 * Runs a keyboard menu with three states in activeEvent: 0 is the main menu with a three-row
 * selection marker, 1 is the about screen, and 2 is a game browser. The browser shows one of six
 * game objects at a time and loads a scene for it. Update handles marker moves first and returns
 * after any move, so a frame never both moves the marker and acts on another key. The other key
 * checks are ordered so that a state change made earlier in a frame does not trigger a later
 * branch in that same frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroBehavior : MonoBehaviour
{
    /// <summary>
    /// 0 main menu, 1 about screen, 2 game browser.
    /// </summary>
    private int        activeEvent;
    public  GameObject introCanvas;
    public  GameObject aboutCanvas;
    public  GameObject gamesCanvas;
    public  GameObject selection;
    private int        selectionNumber;  //0 top ----- 1 ------------- 2 bottom
    /// <summary>
    /// Index 0 to 5 of the game object currently shown in the browser.
    /// </summary>
    private int        selectionGameNumber;

    public GameObject gameStarwalker;
    public GameObject gameStarcatcher;
    public GameObject gameStaris;
    public GameObject gameStarpainter;
    public GameObject gameStarbreaker;
    public GameObject gameStarbowler;


    // Start is called before the first frame update
    void Start()
    {
        activeEvent         = 0;
        selectionNumber     = 0;
        selectionGameNumber = 0;
    }


    // Update is called once per frame
    void Update()
    {
        // Tab from the bottom row wraps to the top; Down at the bottom and Up at the top do
        // nothing. Rows sit at y 25, 0 and -25.
        if (Input.GetKeyDown(KeyCode.Tab) & activeEvent == 0 & selectionNumber == 2)
        {
            selection.transform.localPosition = new Vector3(0, 25, 0);
            selectionNumber = 0;
            return;
        }
        else if ((Input.GetKeyDown(KeyCode.Tab) & activeEvent == 0 & selectionNumber == 1) |
                 (Input.GetKeyDown(KeyCode.DownArrow) & activeEvent == 0 & selectionNumber == 1))
        {
            selection.transform.localPosition = new Vector3(0, -25, 0);
            selectionNumber = 2;
            return;
        }
        else if ((Input.GetKeyDown(KeyCode.Tab) & activeEvent == 0 & selectionNumber == 0) |
                 (Input.GetKeyDown(KeyCode.DownArrow) & activeEvent == 0 & selectionNumber == 0))

        {
            selection.transform.localPosition = new Vector3(0, 0, 0);
            selectionNumber = 1;
            return;
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) & activeEvent == 0 & selectionNumber == 2)
        {
            selection.transform.localPosition = new Vector3(0, 0, 0);
            selectionNumber = 1;
            return;
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) & activeEvent == 0 & selectionNumber == 1)
        {
            selection.transform.localPosition = new Vector3(0, 25, 0);
            selectionNumber = 0;
            return;
        }



        //QUIT
        if (Input.GetKeyDown(KeyCode.Escape) & activeEvent == 0) Application.Quit();
        // This runs after the quit check above, so Escape on the about screen returns to the menu
        // without also quitting. The reverse order would quit, because quitAbout sets activeEvent
        // to 0.
        if (Input.GetKeyDown(KeyCode.Escape) & activeEvent == 1) quitAbout();



        //Launch or quit
        if (Input.GetKeyDown(KeyCode.Space) | Input.GetKeyDown(KeyCode.Return))
        {
            // Space or Return on the about screen also goes back to the menu.
            if (activeEvent == 1) quitAbout();
            else if (activeEvent == 0)
            {
                if (selectionNumber == 0)
                {
                    launchGame();
                    // Without this return, the game-section check below would see the same key
                    // press with activeEvent now 2 and load Starwalker at once.
                    return;
                }
                else if (selectionNumber == 1)
                {
                    // No return is needed here: activeEvent becomes 1, so no later branch matches.
                    launchAbout();
                }
                else if (selectionNumber == 2)
                {
                    Application.Quit();
                }
            }
        }



        //GAME section

        if (Input.GetKeyDown(KeyCode.Escape) & activeEvent == 2) quitGame();
        else if ((Input.GetKeyDown(KeyCode.Tab) | Input.GetKeyDown(KeyCode.DownArrow) |
                  Input.GetKeyDown(KeyCode.RightArrow)) & activeEvent == 2)
        {
            // Steps forward 0 to 5, wrapping to 0. It hides the current object and shows the next,
            // so it relies on only the object at selectionGameNumber being active, as launchGame
            // arranges.
            if (selectionGameNumber == 0)
            {
                gameStarwalker.SetActive(false);
                gameStarcatcher.SetActive(true);
                selectionGameNumber = 1;
            }
            else if (selectionGameNumber == 1)
            {
                gameStarcatcher.SetActive(false);
                gameStaris.SetActive(true);
                selectionGameNumber = 2;
            }
            else if (selectionGameNumber == 2)
            {
                gameStaris.SetActive(false);
                gameStarpainter.SetActive(true);
                selectionGameNumber = 3;
            }
            else if (selectionGameNumber == 3)
            {
                gameStarpainter.SetActive(false);
                gameStarbreaker.SetActive(true);
                selectionGameNumber = 4;
            }
            else if (selectionGameNumber == 4)
            {
                gameStarbreaker.SetActive(false);
                gameStarbowler.SetActive(true);
                selectionGameNumber = 5;
            }
            else if (selectionGameNumber == 5)
            {
                gameStarbowler.SetActive(false);
                gameStarwalker.SetActive(true);
                selectionGameNumber = 0;
            }
        }
        else if ((Input.GetKeyDown(KeyCode.UpArrow) | Input.GetKeyDown(KeyCode.LeftArrow)) & activeEvent == 2)
        {
            // Same cycle in reverse, with 0 wrapping to 5.
            if (selectionGameNumber == 0)
            {
                gameStarwalker.SetActive(false);
                gameStarbowler.SetActive(true);
                selectionGameNumber = 5;
            }
            else if (selectionGameNumber == 5)
            {
                gameStarbowler.SetActive(false);
                gameStarbreaker.SetActive(true);
                selectionGameNumber = 4;
            }
            else if (selectionGameNumber == 4)
            {
                gameStarbreaker.SetActive(false);
                gameStarpainter.SetActive(true);
                selectionGameNumber = 3;
            }
            else if (selectionGameNumber == 3)
            {
                gameStarpainter.SetActive(false);
                gameStaris.SetActive(true);
                selectionGameNumber = 2;
            }
            else if (selectionGameNumber == 2)
            {
                gameStaris.SetActive(false);
                gameStarcatcher.SetActive(true);
                selectionGameNumber = 1;
            }
            else if (selectionGameNumber == 1)
            {
                gameStarcatcher.SetActive(false);
                gameStarwalker.SetActive(true);
                selectionGameNumber = 0;
            }
        }


        else if ((Input.GetKeyDown(KeyCode.Return) | Input.GetKeyDown(KeyCode.Space)) & activeEvent == 2)
        {
            // Indices map to scenes as follows: 0 Starwalker, 1 Starcatcher, 2 Starshooter, 3
            // Starbreaker, 4 Starpool, 5 Starbowler.
            if (selectionGameNumber == 0)
            {
                SceneManager.LoadScene("Starwalker");
            }
            else if (selectionGameNumber == 1)
            {
                SceneManager.LoadScene("Starcatcher");
            }
            else if (selectionGameNumber == 2)
            {
                SceneManager.LoadScene("Starshooter");
            }
            else if (selectionGameNumber == 3)
            {
                SceneManager.LoadScene("Starbreaker");
            }
            else if (selectionGameNumber == 4)
            {
                SceneManager.LoadScene("Starpool");
            }
            else if (selectionGameNumber == 5)
            {
                SceneManager.LoadScene("Starbowler");
            }
        }
    }


    public void launchGame()
    {
        // The browser starts at index 0 each time it opens, showing that game.
        selectionGameNumber = 0;
        // Hides the other five so that only the object for index 0 shows, which the cycling steps
        // need.
        foreach (GameObject game in new[] { gameStarcatcher, gameStaris, gameStarpainter, gameStarbreaker, gameStarbowler }) game.SetActive(false);
        gameStarwalker.SetActive(true);
        introCanvas.SetActive(false);
        gamesCanvas.SetActive(true);
        activeEvent = 2;
    }

    /// <summary>
    /// Leaves the browser's shown object as it is; launchGame resets it the next time the browser
    /// opens.
    /// </summary>
    public void quitGame()
    {
        introCanvas.SetActive(true);
        gamesCanvas.SetActive(false);
        activeEvent = 0;
    }

    /// <summary>
    /// Loads a scene directly without changing activeEvent or the canvases.
    /// </summary>
    public void launchGameStarcatcher()
    {
        SceneManager.LoadScene("Starcatcher");
    }

    public void launchGameStarpainter()
    {
        // Loads "Starbreaker", the same scene the browser loads at index 3.
        SceneManager.LoadScene("Starbreaker");
    }

    public void launchGameStaris()
    {
        // Loads "Starshooter", as the browser does at index 2.
        SceneManager.LoadScene("Starshooter");
    }

    public void launchGameStarbreaker()
    {
        // Loads "Starpool", as the browser does at index 4.
        SceneManager.LoadScene("Starpool");
    }

    public void launchAbout()
    {
        introCanvas.SetActive(false);
        aboutCanvas.SetActive(true);
        // Leaves selectionNumber unchanged, so the marker stays on the about row after quitAbout.
        activeEvent = 1;
    }

    public void quitAbout()
    {
        aboutCanvas.SetActive(false);
        introCanvas.SetActive(true);
        activeEvent = 0;
    }
}
