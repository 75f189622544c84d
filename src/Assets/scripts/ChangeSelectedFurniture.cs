/*
 * Holds the currently selected furniture item and either buys it, charging gold and teleporting
 * the player, or, when restoring a save, only shows it.
 */
using System.Collections.Generic;
using UnityEngine;


public class ChangeSelectedFurniture : MonoBehaviour
{
    public List<GameObject> stuff_to_buy;
    public int price;
    public GameObject player;
    public GameObject resources_object;
    public GameObject teleport_destination;
    public List<GameObject> objects_to_deactivate;
    public int current_furniture_id;


    // Start is called before the first frame update
    void Start()
    {
        
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void buy_stuff(){
        // On failure nothing changes. On success the player moves to the destination, the bought
        // objects are activated and the trigger meshes are hidden by turning off only their
        // MeshRenderer, then the ownership flag is set, so current_furniture_id must be a valid
        // index into is_furniture_owned.
        if(resources_object.GetComponent<Resources>().buy(price)){
            teleport();
            for(int i = 0; i < stuff_to_buy.Count; i++){
                stuff_to_buy[i].SetActive(true);
            }
            for(int i = 0; i < objects_to_deactivate.Count; i++){
                objects_to_deactivate[i].GetComponent<MeshRenderer>().enabled = false;
            }
            resources_object.GetComponent<Resources>().is_furniture_owned[current_furniture_id] = true;
        }
        
    }

    public void activate_stuff(){
        for(int i = 0; i < stuff_to_buy.Count; i++){
            stuff_to_buy[i].SetActive(true);
        }
        for(int i = 0; i < objects_to_deactivate.Count; i++){
            objects_to_deactivate[i].GetComponent<MeshRenderer>().enabled = false;
        }
        Debug.Log("after second for loop");
    }

    void teleport(){
        player.transform.position = teleport_destination.transform.position;
    }
}
