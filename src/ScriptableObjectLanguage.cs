/*
 * Asset type holding a serialized list of Language entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScriptableObjectLanguage : ScriptableObject
{
    public List<Language> listLanguages;
}
