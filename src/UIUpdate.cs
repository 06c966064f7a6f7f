/*
 * Spins the object around its z axis at speed degrees per second, whatever the frame rate.
 */
using UnityEngine;

public class UIUpdate : MonoBehaviour
{
    public float speed;
    
    void Update()
    {
        transform.Rotate(Vector3.forward * Time.deltaTime * speed);
    }
}
