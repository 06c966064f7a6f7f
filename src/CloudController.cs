/*
 * Scrolls each cloud left at its own speed every frame and wraps it once it falls far enough left
 * of the main camera.
 */
using UnityEngine;

public class CloudController : MonoBehaviour
{
    [SerializeField] float speed;
    public Cloud[] clouds;

    void Update()
    {
        float distance = 0;
        for (int i = 0; i < clouds.Length; i++)
        {
            clouds[i].cloud.Translate(Vector3.left * Time.smoothDeltaTime * clouds[i].speed);
            // This is how far the cloud lies left of the camera, so it grows as the cloud drifts
            // left.
            distance = -clouds[i].cloud.position.x + Camera.main.transform.position.x;
            if (distance > GameController.instance.width + 5)
            {
                // Wraps by negating x, which mirrors the cloud about world x = 0; e.g. a cloud at
                // -20 moves to 20.
                clouds[i].cloud.position = new Vector3(-clouds[i].cloud.position.x, clouds[i].cloud.position.y, clouds[i].cloud.position.z);
            }
          
        }
    }
}
[System.Serializable]
public class Cloud
{
    public Transform cloud;
    public float speed;
}
