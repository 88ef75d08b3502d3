using System;

namespace Alnefen.ImportModule.ImportService.Events
{
    /// <summary>
    /// Error met while reading the file to import; its message is shown to the user.
    /// </summary>
    public class ImportException : Exception
    {
        public ImportException(string message) : base(message)
        {
        }

        public ImportException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
