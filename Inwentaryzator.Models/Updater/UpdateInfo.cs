namespace Inwentaryzator.Models.Updater
{
    /// <summary>
    /// The newest release the central server knows, e.g. "1.14.0701.900".
    /// </summary>
    public class UpdateInfo
    {
        public string AppVer { get; set; }
    }
}
