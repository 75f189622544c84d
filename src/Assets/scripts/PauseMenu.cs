/*
 * Toggles a pause menu with Escape, keeping the state in a static flag that every instance shares
 * and that outlives scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public static bool is_paused = false;
    public GameObject pauseMenuUI;
    public GameObject button0;
    public GameObject button1;
    public GameObject button2;
    public GameObject player;

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape)){
            if(is_paused){
                Resume();
            }else{
                Pause();
            }
        }
    }


    public void Resume(){
        pauseMenuUI.SetActive(false);
        is_paused = false;
    }

    public void Pause(){
        pauseMenuUI.SetActive(true);
        is_paused = true;
        
        // Asks PlayerMovement whether the player is currently touching a wall.
        if(player.GetComponent<PlayerMovement>().get_is_colliding()){
            Button buyWalls0 = button0.GetComponent<Button>();
            
        }
        

    }

    public void QuitGame()
    {
        
        // Has no effect when running inside the Unity editor.
        Application.Quit();
    }
}
