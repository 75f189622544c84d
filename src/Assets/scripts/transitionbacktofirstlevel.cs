/*
 * On Space, waits transitionDelayTime seconds and then loads the scene one before the active one
 * in build order, for example from index 2 to index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;




public class transitionbacktofirstlevel : MonoBehaviour
{   
   

    public Animator animator;

    public float transitionDelayTime = 1f;

    // Update is called once per frame
    void Update()
    {
        
        if(Input.GetKeyDown(KeyCode.Space)){
            // Unlike Transition, nothing is saved here and the transition count is not increased.
            AddResources();
            LoadLevel();
        }

        
    }

    /**used to transition between scenes */
    public void LoadLevel(){
        Debug.Log("in transitionbacktofirstlevel LoadLevel");
        StartCoroutine(DelayLoadLevel(SceneManager.GetActiveScene().buildIndex - 1));

        
    }

    IEnumerator DelayLoadLevel(int index){
        yield return new WaitForSeconds(transitionDelayTime);
        SceneManager.LoadScene(index);
        
    }

    public void AddResources(){
        Debug.Log("in transitionbacktofirstlevel AddResources");
        
    }
    
}
