using System;

using System.Data;
using System.Linq;
using Alnefen.ImportModule.ImportService.Events;
using Inventories.Domain.Import.Models;

namespace Alnefen.ImportModule.ImportService.Interfaces
{
    /// <summary>
    /// Contract for preparing spreadsheet data for import. DataToImport is get-only here, so
    /// callers can read the prepared table but cannot replace it through this interface.
    /// </summary>
    public interface IImportModule
    {
        
        /// <summary>
        /// Event called when an error occurs while importing data.
        /// </summary>
        event EventHandler<ImportDataErrorEventArgs> OnImportDataError; 

        /// <summary>
        /// Event called when progress of importing data changed
        /// </summary>
        event EventHandler<ImportProgressChangedEventArgs> OnUpdateProgress;
        /// <summary>
        /// Data imported
        /// </summary>
        DataTable DataToImport { get; }
        /// <summary>
        /// Flag to indicate that only preview data is expected
        /// </summary>
        bool OnlyPreviewData { get; set; }
        /// <summary>
        /// ModelImport to set to take input data from and return output data
        /// </summary>
        ImportModel ImportModel { get; set; }
        /// <summary>
        /// Method to prepare data to import
        /// </summary>
        void PrepareImportData();
       
    }
}
