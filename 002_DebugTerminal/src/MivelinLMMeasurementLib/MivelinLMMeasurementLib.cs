/*
 * Declares the parameterless callback type for the measurement COM library's plug-and-play event,
 * matched to it through the interop type identifier.
 */
using System.Runtime.InteropServices;
namespace MivelinLMMeasurementLib
{
    [TypeIdentifier("f7267688-9a91-4b70-ae35-86a2d6e74d2a", "MivelinLMMeasurementLib._ICoLMMeasurementEvents_PlugAndPlayEventHandler")]
    public delegate void _ICoLMMeasurementEvents_PlugAndPlayEventHandler();
}
