/*
 * Applies one of three materials to the objects in Object, buying the material through each
 * object's PurchaseMaterial before swapping its renderer material. Slot 0 is both the comparison
 * target and the slot that PlayerMovement and Resources.LoadData overwrite to pick the wall being
 * changed.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour
{
    public GameObject[] Object;
    public Material Material0;
    public Material Material1;
    public Material Material2;

    private int material_number_private;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(material_number_private);
    }

    public void Change_Object_Material(int material_number){
        // Only Object[0]'s current material is compared; if it already matches, no object is
        // touched at all.
        if(Object[0].GetComponent<PurchaseMaterial>().Get_Current_Material() != material_number){   
            // Prices are 0, 100 and 1000 gold for materials 0, 1 and 2, paid per object unless
            // that object already owns the material; an object whose purchase fails keeps its old
            // material.
            switch (material_number){
                case 0:
                    for(int i = 0; i < Object.Length; i++){
                        if(Object[i].GetComponent<PurchaseMaterial>().BuyMaterial(0, 0)){
                            Object[i].GetComponent<MeshRenderer>().material = Material0;
                            Object[i].GetComponent<PurchaseMaterial>().Set_Current_Material(material_number);
                        }
                    }
                    break;  
                case 1:
                    for(int i = 0; i < Object.Length; i++){
                        if(Object[i].GetComponent<PurchaseMaterial>().BuyMaterial(100, 1)){
                            Object[i].GetComponent<MeshRenderer>().material = Material1;
                            Object[i].GetComponent<PurchaseMaterial>().Set_Current_Material(material_number);
                        }
                    }
                    break;
                case 2:
                    for(int i = 0; i < Object.Length; i++){
                        if(Object[i].GetComponent<PurchaseMaterial>().BuyMaterial(1000, 2)){
                            Object[i].GetComponent<MeshRenderer>().material = Material2;
                            Object[i].GetComponent<PurchaseMaterial>().Set_Current_Material(material_number);
                        }
                    }
                    break;
                // Any other number applies Material0 and records that number without any purchase.
                default:
                    for(int i = 0; i < Object.Length; i++){
                        Object[i].GetComponent<MeshRenderer>().material = Material0;
                        Object[i].GetComponent<PurchaseMaterial>().Set_Current_Material(material_number);
                    }
                    break;
            }
            // Recorded even when some of the purchases failed.
            material_number_private = material_number;
        }
    }

    public void ChangeObject(GameObject new_object){
        Object[0] = new_object;
    }
}
