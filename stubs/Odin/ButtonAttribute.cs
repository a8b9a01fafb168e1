// A stand-in of Odin Inspector's Button attribute: in the editor it draws a button for a method;
// in a player build it only marks the method.
using System;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Small = 0
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string name, ButtonSizes buttonSize) { }
    }
}
