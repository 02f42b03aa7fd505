/*
 * Holds the texts shown for this feature: the readable names of its two parameters, and the
 * messages for an interface that the driver lacks or that is unknown. The tests match substrings
 * of these texts.
 */
namespace FeatureInterfaceSelection
{
    internal static class Strings
    {
        public const string Validator_1To10VNotSupported = "The driver does not support the 1-10V interface.";
        public const string Validator_AmpDimNotSupported = "The driver does not support the AmpDim interface.";
        public const string Validator_LineSwitchNotSupported = "The driver does not support the line switch interface.";
        public const string Parameter_DaliDimmingCurve = "DALI dimming curve";
        public const string Parameter_Interface = "Interface";
        public const string Validator_InterfaceNotSupported = "The selected interface is not supported.";
    }
}
