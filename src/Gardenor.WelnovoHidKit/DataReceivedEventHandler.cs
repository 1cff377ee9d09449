/*
 * Signature for handlers receiving DataReceivedEventArgs along with the object raising them.
 */
namespace Gardenor.WelnovoHidKit
{
	public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs args);
}
