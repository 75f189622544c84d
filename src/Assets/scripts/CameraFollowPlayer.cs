using UnityEngine;

public class CameraFollowPlayer: MonoBehaviour
{
    public GameObject player;
    /// <summary>
    /// Fixed at Start, so moving the camera by hand later is undone on the next LateUpdate.
    /// </summary>
    private Vector3 offset;
    

    // Start is called before the first frame update
    void Start()
    {   
        
        // calculate the offset between the camera's position and the player's position
        offset = transform.position - player.transform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {

        // set the camera's position to the player's position plus the offset
        transform.position = player.transform.position + offset;
    }
}
