using UnityEngine;
using TMPro;

public class PlayerMovement : MonoBehaviour
{

    /// <summary>
    /// Velocity scale. Input is not normalised, so both axes at 1 give a diagonal speed of about
    /// 1.41 times this value.
    /// </summary>
    public float speed;
    private Camera cam;
    public GameObject change_material_object;
    public TextMeshPro prompt;
    public GameObject change_selected_furniture_object;

    private bool is_colliding = false;

    private GameObject colliding_object;

    // Update is called once per frame
    void FixedUpdate()
    {
        // Get the horizontal and vertical axis.
        // By default they are mapped to the arrow keys.
        // The value is in the range -1 to 1
        float horizontalInput = Input.GetAxis("Horizontal");
        float verticalInput = Input.GetAxis("Vertical");

        // Create a vector in the direction we want to move
        Vector3 direction = new Vector3(horizontalInput, 0, verticalInput);

        // Update the velocity in our Rigidbody to move the character
        GetComponent<Rigidbody>().velocity = direction * speed;

        

        
    }

    void OnCollisionEnter(Collision collision){
        if(collision.collider.tag == "Wall"){
            prompt.SetText("Press escape to open the menu");
            is_colliding = true;
            // Points ChangeMaterial's first slot at the touched wall so the pause menu acts on
            // that wall.
            colliding_object = collision.collider.gameObject;
            change_material_object.GetComponent<ChangeMaterial>().Object[0] = colliding_object;
        }else if(collision.collider.tag == "npc"){
            // Touching an npc also sets the flag and stops the body for this step.
            is_colliding = true;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }

    }

    /// <summary>
    /// Only leaving a wall clears the flag and the prompt.
    /// </summary>
    void OnCollisionExit(Collision collision){
        if(collision.collider.tag == "Wall"){
            prompt.SetText("");
            is_colliding = false;
        }
    }

    public bool get_is_colliding(){
        return is_colliding;
    }

    public GameObject get_colliding_object(){
        return colliding_object;
    }
}
