// Stand-in for UnityEngine.HideInInspectorAttribute (Unity engine), written for this project.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspectorAttribute : Attribute
    {
    }
}
