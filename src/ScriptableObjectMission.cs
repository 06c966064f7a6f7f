/*
 * Asset type holding a serialized list of DataMission entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScriptableObjectMission : ScriptableObject
{
    public List<DataMission> dataMissions;
}
