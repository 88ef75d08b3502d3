namespace Inwentaryzator.LoggerModule
{
    /// <summary>
    /// tSystem and SYSTEM are one channel spelled two ways.
    /// </summary>
    public enum LoggerChannels
    {
        None = 0,
        SYSTEM = 1,
        tSystem = SYSTEM,
        Info = 2,
        DBManagerChannel = 3,
        WinForms = 4,
        CentralDB = 5,
        Timer = 6
    }
}
