// Stand-in for UnityEngine.HeaderAttribute (Unity engine), written for this project.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string text) { }
    }
}
