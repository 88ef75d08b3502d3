/*
 * Event data for import progress changes; it carries no values.
 */
using System;

namespace Alnefen.ImportModule.ImportService.Events
{
    public class ImportProgressChangedEventArgs : EventArgs
    {
    }
}
