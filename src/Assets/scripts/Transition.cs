using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;



public class Transition : MonoBehaviour
{   
   

    public Animator animator;

    public float transitionDelayTime = 1f;

    public static int number_of_transitions = 0; /**Should not reset when the scene resets so listed as a static variable*/
    public GameObject resources_object;

    /**When a new stage is reached first time give the player more money for utilities */
    public int initial_money;

    /// <summary>
    /// Starting money is added only while no day change has happened, so only on the first day.
    /// </summary>
    private void Awake()
    {
        Debug.Log("in awake");
        if(number_of_transitions == 0)
        {
            Debug.Log("in if statement");
            Resources resources = resources_object.GetComponent<Resources>();
            int money = resources.GetMoney();
            money += initial_money;
            resources.SetMoney(money);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space)){
            LoadLevel();
        }

        
    }

    /**used to transition between scenes */
    public void LoadLevel(){
        // Always goes to the next scene in build order.
        StartCoroutine(DelayLoadLevel(SceneManager.GetActiveScene().buildIndex + 1));

        
    }

    IEnumerator DelayLoadLevel(int index){
        // The counter rises before saving, so the next scene's Resources.Start sees it above 0 and
        // loads. Sales are settled before SaveData so they end up in the file.
        number_of_transitions += 1;
        resources_object.GetComponent<Resources>().UpdateResources();
        resources_object.GetComponent<Resources>().SaveData();
        yield return new WaitForSeconds(transitionDelayTime);
        SceneManager.LoadScene(index);
        
    }

    public int GetNumberofTransitions(){
        return number_of_transitions;
    }
}
