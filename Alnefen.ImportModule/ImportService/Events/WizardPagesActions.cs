namespace Alnefen.ImportModule.ImportService.Events
{
    /// <summary>
    /// Actions available on wizard pages
    /// </summary>
    public enum WizardPagesActions
    {
        /// <summary>
        /// Next is 0, so an unset or default value means Next.
        /// </summary>
        Next = 0,
        StartImport = 1,
        Finish = 2
    }
}
