namespace SolmeRix.LicenseModule
{
    /// <summary>
    /// Статус лиценце
    /// </summary>
    public enum LicenseStatus
    {
        /// <summary>
        /// Офлајн
        /// </summary>
        Offline = 0,

        /// <summary>
        /// Лиценца није тражена
        /// </summary>
        NotRequested = 1,

        /// <summary>
        /// Захтев за лиценцу је на чекању
        /// </summary>
        RequestPending = 2,

        /// <summary>
        /// Sits between pending and valid in the numeric order, so code comparing values must
        /// account for it.
        /// </summary>
        Terminated = 3,

        /// <summary>
        /// Лиценца је важећа
        /// </summary>
        Valid = 4,
    }
}
