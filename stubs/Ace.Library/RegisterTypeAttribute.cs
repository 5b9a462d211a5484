// Stand-in for the build's RegisterType attribute: the id under which the framework knows a type.
// The stand-in host compares it with a service configuration's serviceType.
using System;

namespace Ace.Library.Build.CompilerServices.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class RegisterTypeAttribute : Attribute
    {
        public RegisterTypeAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }
}
