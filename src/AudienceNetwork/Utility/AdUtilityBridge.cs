/*
 * Exposes one shared utility bridge through Instance, which is created once during static
 * initialization and depends on the runtime platform. The base type returns fixed screen sizes and
 * a fixed conversion factor. Its methods are virtual, so the Android subclass can replace any of
 * them.
 */
using UnityEngine;

namespace AudienceNetwork.Utility {
    /// <summary>
    /// Android gets the Android bridge; any other platform gets this one.
    /// </summary>
    class AdUtilityBridge : IAdUtilityBridge {
        public static readonly IAdUtilityBridge Instance = createInstance();

        internal AdUtilityBridge() { }

        private static IAdUtilityBridge createInstance() {
            if (Application.platform == RuntimePlatform.Android) {
                return new AdUtilityBridgeAndroid();
            } else {
                return new AdUtilityBridge();
            }
        }

        public virtual double deviceWidth() {
            return 2208.0;
        }

        public virtual double deviceHeight() {
            return 1242.0;
        }

        public virtual double width() {
            return 1104.0;
        }

        public virtual double height() {
            return 621.0;
        }

        /// <summary>
        /// Ignores deviceSize and always returns 2.0, the same ratio as deviceWidth 2208 to width
        /// 1104.
        /// </summary>
        public virtual double convert(double deviceSize) {
            return 2.0;
        }

        public virtual void prepare() { }      

    }
}
