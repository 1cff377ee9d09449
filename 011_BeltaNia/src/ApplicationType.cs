namespace BeltaNia
{
    /// <summary>
    /// Passed to KitInitialize as ownerType, so the numbers are part of the native contract: Window
    /// is 1 and Service follows as 2.
    /// </summary>
    public enum ApplicationType
    {
        Window = 1,
        Service
    }
}
