/*
 * Declares a MonoBehaviour component that has no fields or methods itself.
 */
using UnityEngine;

public class MakeScriptableObjectMission : MonoBehaviour {
}
