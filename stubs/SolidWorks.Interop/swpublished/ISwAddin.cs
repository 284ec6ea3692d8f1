// Stand-in for the CAD program's add-in contract (SolidWorks.Interop.swpublished): the host calls ConnectToSW when it
// loads an add-in and DisconnectFromSW when it unloads it.
namespace SolidWorks.Interop.swpublished
{
    public interface ISwAddin
    {
        bool ConnectToSW(object ThisSW, int Cookie);
        bool DisconnectFromSW();
    }
}
