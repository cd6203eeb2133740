/*
 * Callback run once a response succeeds, just before the Success hook.
 */
namespace Sellerix.Protocol.BaseNetwork
{
    public delegate void SuccessHandler();
}
