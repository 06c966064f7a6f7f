/*
 * Asset type holding a serialized list of Boss1 boss entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScriptableObjectDataBoss : ScriptableObject
{
    public List<Boss1> listBosses;
}
