using UnityEngine;

/// <summary>
/// Links the collider of a worn helmet back to the StickMan wearing it; a hit on it counts as a
/// head hit.
/// </summary>
public class Helmet : MonoBehaviour
{
	public StickMan stickMan;
}
