using System;

using Alnefen.ImportModule.ImportService.Events;
using Inventories.Domain.Import.Models;

namespace Alnefen.ImportModule.ImportService.Interfaces
{
    /// <summary>
    /// Contract for one wizard page. PageCompleted has a public setter, so code outside the page
    /// can also set or clear it; OnPageCompleted is the event that announces completion.
    /// </summary>
    public interface IWizardPageControl
    {
        /// <summary>
        /// Model with Wizard parameters
        /// </summary>
        ImportModel ImportParamsModel { get; set; }
        /// <summary>
        /// Event called when page has completed its role
        /// </summary>
        event EventHandler<PageCompletedEventArgs> OnPageCompleted;
        /// <summary>
        /// Flag set when page has completed
        /// </summary>
        bool PageCompleted { get; set; }
        /// <summary>
        /// Flag to turn on or off a page
        /// </summary>
        bool IsEnabled { get; set; }
        /// <summary>
        /// Initialize things in page
        /// </summary>
        void Initialize();
        /// <summary>
        /// Uninitialize things in page
        /// </summary>
        void UnInitialize();
    }
}
