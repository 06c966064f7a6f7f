/*
 * Lets a body-part object reach its StickMan.
 */
using UnityEngine;

public class BodyPart : MonoBehaviour
{
	public StickMan stickMan;
}
