// Stand-in for Revit's API (RevitAPI.dll): the exceptions it throws.
namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.ApplicationException
    {
        internal ApplicationException(string message) : base(message) { }
    }

    public class ArgumentException : ApplicationException
    {
        internal ArgumentException(string message) : base(message) { }
    }

    public class InvalidOperationException : ApplicationException
    {
        internal InvalidOperationException(string message) : base(message) { }
    }

    /// <summary>Thrown when the user cancels a pick (an empty line on standard input).</summary>
    public class OperationCanceledException : ApplicationException
    {
        internal OperationCanceledException(string message) : base(message) { }
    }
}
