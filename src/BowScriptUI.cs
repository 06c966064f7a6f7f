/*
 * Instantiates the arrow prefab as a child of the given transform each time SpawnArrow is called.
 */
using UnityEngine;

public class BowScriptUI : MonoBehaviour
{
    public GameObject arrow;

    public void SpawnArrow(Transform tf)
    {
        Instantiate(arrow, tf);
    }
}
