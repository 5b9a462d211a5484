// Stand-in for the script compiler's ScriptName attribute. It sits in the global namespace so that the
// library's files find it without a using. Here it only carries its settings; nothing reads them.
using System;

[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
public sealed class ScriptNameAttribute : Attribute
{
    /// <summary>
    /// Keeps the member name's casing in the generated script.
    /// </summary>
    public bool PreserveCase { get; set; }

    /// <summary>
    /// Keeps the member name unchanged in the generated script.
    /// </summary>
    public bool PreserveName { get; set; }
}
