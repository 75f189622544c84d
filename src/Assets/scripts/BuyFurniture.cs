/*
 * Marks a furniture purchase zone: when the player enters its trigger, the zone's price, teleport
 * destination, id and object lists are copied into the shared ChangeSelectedFurniture, so that its
 * next buy_stuff call buys this item.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BuyFurniture : MonoBehaviour
{
    public GameObject teleport_destination;
    public List<GameObject> object_to_activate;
    public GameObject change_selected_furniture_object;
    public List<GameObject> trigger;
    public int furniture_price;
    public bool is_owned;
    /// <summary>
    /// Index into Resources.is_furniture_owned, used both when the item is bought and when
    /// popularity is summed.
    /// </summary>
    public int id;
    /// <summary>
    /// Added to Resources.popularity by updatePopularity while this item is owned.
    /// </summary>
    public int popularity;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void buy_furniture(){
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player")){
            ChangeSelectedFurniture script = change_selected_furniture_object.GetComponent<ChangeSelectedFurniture>();
            script.price = furniture_price;
            script.teleport_destination = teleport_destination;
            script.current_furniture_id = id;
            // The activation list is shared by reference, while the deactivation list is cleared
            // and then refilled entry by entry from trigger.
            script.stuff_to_buy = object_to_activate;
            script.objects_to_deactivate.Clear();
            for(int i = 0; i < trigger.Count; i++){
                script.objects_to_deactivate.Add(trigger[i]);
            }
        }
    }

    public bool GetIsOwned(){
        return is_owned;
    }

    public void SetIsOwned(bool new_is_owned){
        is_owned = new_is_owned;
    }

    public List<GameObject> GetObjectToActivate(){
        return object_to_activate;
    }

    public GameObject GetTeleportDestination(){
        return teleport_destination;
    }
}
