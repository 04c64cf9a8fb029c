// Stand-in for the MonoScript attribute (B83.Unity.Attributes): marks a string field that names a
// script class of the given type. Not the attribute's code: written from its one caller.
using System;

namespace B83.Unity.Attributes
{
    public class MonoScriptAttribute : Attribute
    {
        public Type type;
    }
}
