// Stand-in for the host's Utility library: the feature registry (FeatureSet) with the
// id, short name and item names of the Interface Selection feature.
namespace Utility
{
    public class Feature
    {
        public Feature(string featureId, string shortName)
        {
            FeatureId = featureId;
            ShortName = shortName;
        }

        public string FeatureId { get; }
        public string ShortName { get; }
    }

    public class InterfaceSelectionFeature : Feature
    {
        public InterfaceSelectionFeature() : base("InterfaceSelection", "Interface Selection") { }

        public string SelectedInterface => "SelectedInterface";
        public string DaliDimmingCurve => "DaliDimmingCurve";
    }

    public static class FeatureSet
    {
        public static readonly InterfaceSelectionFeature InterfaceSelection = new InterfaceSelectionFeature();
    }
}
