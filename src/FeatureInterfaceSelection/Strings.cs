namespace FeatureInterfaceSelection
{
    internal static class Strings
    {
        public const string InterfaceSelectionTextOne = "The driver does not support the 1-10V interface.";
        public const string InterfaceSelectionTextTwo = "The driver does not support the AmpDim interface.";
        public const string InterfaceSelectionTextThree = "The driver does not support the line switch interface.";
        public const string InterfaceSelectionTextFour = "DALI dimming curve";
        public const string InterfaceSelectionTextFive = "Interface";
        public const string InterfaceSelectionTextSix = "The selected interface is not supported.";
    }
}
