/*
 * Declares an empty screenshot window view model with no state or behaviour.
 */
namespace Gardenor.Welnovo.InkPage
{
    internal class ScreenshotWindowViewModel
    {
    }
}
