// Stand-in for the Igaworks LiveOps popup listener types: the game's listener and the wrapper handed to the Java side.
namespace IgaworksUnityAOS
{
    public class IgawLiveOpsPopupUnityEventListener
    {
    }

    public class AJPLiveOpsPopupUnityEventListener
    {
        public AJPLiveOpsPopupUnityEventListener(IgawLiveOpsPopupUnityEventListener listener) { Listener = listener; }

        public IgawLiveOpsPopupUnityEventListener Listener { get; private set; }
    }
}
