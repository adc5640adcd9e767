// Stand-in for Revit's API (RevitAPI.dll): the command attributes.
using System;

namespace Autodesk.Revit.Attributes
{
    /// <summary>
    /// TransactionMode here has only Manual, while Revit's also offers ReadOnly.
    /// </summary>
    public enum TransactionMode { Manual = 1 }
    public enum RegenerationOption { Manual = 1 }
    public enum JournalingMode { UsingCommandData = 0 }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        internal TransactionMode Mode { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        internal RegenerationOption Option { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class JournalingAttribute : Attribute
    {
        public JournalingAttribute(JournalingMode mode) { Mode = mode; }
        internal JournalingMode Mode { get; }
    }
}
