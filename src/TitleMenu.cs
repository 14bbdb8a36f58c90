namespace Tetris
{
    /// <summary>
    /// Current menu state of title menu
    /// </summary>
    public enum TitleMenu
    { 
        /// <summary>
        /// Leading underscores are needed because identifiers cannot begin with a digit.
        /// </summary>
        _2D,
        _3D,
        HIGHEST,
        CREDIT,
        SOUND,
        EXIT
    }
}
