using UnityEngine;

public class ChangeMaterialTrigger : MonoBehaviour
{
    public GameObject[] Object;
    public Material New_Material;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        // Swaps the material on every listed object when the player enters, with no purchase or
        // ownership recorded.
        if(other.gameObject.CompareTag("Player")){
            for(int i = 0; i < Object.Length; i++){
                Object[i].GetComponent<MeshRenderer>().material = New_Material;
            }
        }
    }

    
}
