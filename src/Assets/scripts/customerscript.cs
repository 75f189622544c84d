using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class customerscript : MonoBehaviour
{
    /**LIst of customers that were placed in the scene */
    public List<GameObject> customers;
    /**List of customers that are acutally activate in the scene */
    private List<GameObject> deactivated_customers;
    public GameObject resources_object;
    private Resources resources_script;
    /**Number of customers that are currently active */
    public int number_of_customers;

    public int thirst = 1;
    public int hunger = 1;
    

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator Pause_Between_Customers(){
        Debug.Log("In pause between customers");
        yield return new WaitForSeconds(5);
    }

    /**Spawn customers if there are customers that are available to be spawned */
    public void SpawnCustomers(){
        int popularity = resources_object.GetComponent<Resources>().popularity;
        /**Customers list, shuffled to activate different customers each spawn */
        deactivated_customers = customers;
        deactivated_customers.Shuffle();

        resources_script = resources_object.GetComponent<Resources>();

        System.Random r = new System.Random();

        /**Spawn number of customers based on popularity if more than one person to spawn */
        if(popularity < 2){
            number_of_customers = 1;
        }else{
            // The upper bound is exclusive: popularity 8 gives 2 or 3 customers, and 2 to 5 always
            // give 1, since equal bounds return the lower one.
            number_of_customers = r.Next(System.Math.Max(1, popularity / 4), popularity / 2);
        }
        
        
        
        // Capped at the list size so the indexing below stays in range.
        if(number_of_customers > deactivated_customers.Count){
            number_of_customers = deactivated_customers.Count;
            Debug.Log("number_of_customers greater than number of customers that could be activated");
        }
        for(int i = 0; i < number_of_customers; i++)
        {
            deactivated_customers[i].SetActive(true);
        }
    }

    public int ConsumedFood(){
        // Daily demand; Resources.UpdateResources caps it at the stock held.
        return number_of_customers * hunger;
    }

    public int ConsumedDrink(){
        return number_of_customers * thirst;
    }
    
}
