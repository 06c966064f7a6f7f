/*
 * Only holds a BossController reference for other components to read; it has no behaviour of its
 * own.
 */
using UnityEngine;

public class CheckTeleport : MonoBehaviour
{
	public BossController boss;
}
