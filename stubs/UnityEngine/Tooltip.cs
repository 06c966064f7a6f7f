// Stand-in for UnityEngine.TooltipAttribute (Unity engine), written for this project.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text) { }
    }
}
