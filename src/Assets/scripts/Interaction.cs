using UnityEngine;

public class Interaction : MonoBehaviour
{

    public float radius = 0.25F;

    /// <summary>
    /// Editor-only aid: the sphere is drawn just while this object is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        // Display the interaction radius when selected
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
