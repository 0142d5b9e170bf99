// Stand-in for the Audience Network SDK's utility bridge (not its code): the interface that
// src/AudienceNetwork/Utility/AdUtilityBridge.cs implements, and the Android subclass it picks.
namespace AudienceNetwork.Utility
{
    public interface IAdUtilityBridge
    {
        double deviceWidth();
        double deviceHeight();
        double width();
        double height();
        double convert(double deviceSize);
        void prepare();
    }

    class AdUtilityBridgeAndroid : AdUtilityBridge { }
}
