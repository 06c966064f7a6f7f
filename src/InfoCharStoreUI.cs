using UnityEngine;
using UnityEngine.UI;

public class InfoCharStoreUI : MonoBehaviour {

	[HideInInspector]
	public Transform parent;

	// Update is called once per frame
	void Update () {
		// Follows the parent's position every frame; parent must be set before this runs.
		transform.position = parent.position;
	}
}
