/*
 * Callback that receives a VoidResult, an outcome without a data payload.
 */
namespace SA.Shared.Logic.Commands.Results {
    public delegate void VoidResultCallback(VoidResult result);
}
