/*
 * Escape toggles a pause menu. Pausing sets timeScale to 0, which stops every deltaTime-driven
 * timer and movement, and silences all audio through AudioListener.pause. The text shown depends
 * on endSequence, which Jet sets when the bomb goes off.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    [SerializeField] private AudioListener audioListener = null;

    [SerializeField] private GameObject mainPart = null;
    [SerializeField] private GameObject mainText = null;
    [SerializeField] private GameObject endText = null;

    bool opened = false;

    public bool endSequence = false;
    // Start is called before the first frame update
    void Start()
    {
        mainPart.SetActive(false);
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (opened)
            {
                opened = false;
                Time.timeScale = 1;
                AudioListener.pause = false;
               // PlayerMovement locks the cursor again once timeScale is above 0.
               Cursor.visible = false;
                mainPart.SetActive(false);
                
            }
            else
            {
                opened = true;
                Time.timeScale = 0;
                AudioListener.pause = true;
                Cursor.visible = true;
                mainPart.SetActive(true);
                // The end text replaces the main text only when the menu opens after the bomb.
                mainText.SetActive(!endSequence);
                endText.SetActive(endSequence);
            }
           
        }
        
    }

    public void QuitGame()
    {
         Debug.Log("App Quit");
         Application.Quit();
    }
}
