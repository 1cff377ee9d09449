namespace Gardenor.Welnovo
{
    public enum TipDirections
    {
        /// <summary>
        /// Members after None take implicit values 1 to 4, so inserting one renumbers the rest.
        /// </summary>
        None = 0,
        UpAndButtonIn,
        UpAndButtonOut,
        DownAndButtonIn,
        DownAndButtonOut,
        /// <summary>
        /// The receiver's axis and side, values 5 to 8; NoneDirection is the pen facade's name for
        /// None.
        /// </summary>
        Positive,
        Negative,
        Left,
        Right,
        NoneDirection = None,
    }
}
