/*
 * Tracks which materials one wall owns and which it currently shows, and charges gold through
 * Resources when an unowned material is bought.
 */
using System.Collections.Generic;
using UnityEngine;

public class PurchaseMaterial : MonoBehaviour
{
    public GameObject resources_object;
    public int current_material = 0;
    public List<bool> MaterialsOwned;
    public int number_of_materials;
    public int id;

    // Start is called before the first frame update
    void Start()
    {
        // Appends material 0 as owned and the rest as unowned; starting from an empty list with
        // number_of_materials 3 this gives [true, false, false].
        MaterialsOwned.Add(true);
        for(int i = 1; i < number_of_materials; i++){
            MaterialsOwned.Add(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool BuyMaterial(int price, int material_number){
        Resources resources = resources_object.GetComponent<Resources>();
        // An owned material succeeds without charging; otherwise a successful buy marks it owned.
        // material_number must be a valid index into MaterialsOwned.
        if(MaterialsOwned[material_number]){
            return true;
        }else if(resources.buy(price)){
            MaterialsOwned[material_number] = true;
            return true;
        }else{
            return false;
        }
    }

    public int Get_Current_Material(){
        return current_material;
    }

    public void Set_Current_Material(int new_material_number){
        current_material = new_material_number;
    }

    private void print_owned_materials(){
        for(int i = 0; i < number_of_materials; i++){
            Debug.Log(MaterialsOwned[i]);
        }
    }

    public List<bool> GetOwnedMaterials(){
        return MaterialsOwned;
    }

    /// <summary>
    /// Replaces the list itself, so the wall then shares the list that was passed in.
    /// </summary>
    public void SetOwnedMaterials(List<bool> new_list){
        MaterialsOwned = new_list;
    }
}
