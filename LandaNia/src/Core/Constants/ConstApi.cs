namespace LandaNia.Core.Constants
{
    /// <summary>
    /// Windows message and virtual-key values sent to the dialogs' windows.
    /// </summary>
    public static class ConstApi
    {
        public const int WM_CLOSE = 0x0010;
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_CHAR = 0x0102;
        public const int VK_DELETE = 0x2E;
    }
}
