// Stand-in for UnityEngine.SerializeFieldAttribute (Unity engine), written for this project.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeFieldAttribute : Attribute
    {
    }
}
