/*
 * Contract for a transfer that has a download and an upload step, each reporting success as a
 * bool.
 */
namespace Auto3dBuilderServer.tools
{
    interface BaseTransfer
    {
        bool download();
        bool upload();
    }
}
