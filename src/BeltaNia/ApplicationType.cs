namespace BeltaNia
{
    /// <summary>
    /// Passed to KitInitialize as ownerType, so the numbers are part of the native contract: Window
    /// is 1, Service follows as 2 and the ink page (Gardenor.Welnovo.InkPage) as 3.
    /// </summary>
    public enum ApplicationType
    {
        Window = 1,
        Service,
        WPS_INK
    }
}
