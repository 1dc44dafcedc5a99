namespace M3060_Menus
{
    /// <summary>
    /// State shared between the menu screens.
    /// </summary>
    public static class FLI425Globals
    {
        /// <summary>
        /// Set while the keypad diagnostics screen is showing.
        /// </summary>
        public static bool m_InKeypadDiagnostics;
    }
}
