using System;

namespace Alnefen.ImportModule.ImportService.Events
{
    /// <summary>
    /// Carries the error raised while preparing the data to import.
    /// </summary>
    public class ImportDataErrorEventArgs : EventArgs
    {
        public ImportDataErrorEventArgs(ImportException exception)
        {
            Exception = exception;
        }

        public ImportException Exception { get; }
    }
}
