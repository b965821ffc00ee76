namespace LandaNia.Utility
{
    /// <summary>
    /// The firmware's status codes that <see cref="APIManager.NotifyStatus(int)"/> tells apart.
    /// </summary>
    public enum ErrorCode
    {
        NoError = 0,
        ExistSameFile = 1,
        ExistSameFolder = 2,
    }
}
