using DeviceLayerInterface;
using FeatureGenerics.ViewModel;

namespace FeatureInterfaceSelection
{
    internal static class FeatureSettingsSynchronizer
    {
        /// <summary>
        /// Sets the interfaces the view model offers from what the driver supports
        /// </summary>
        internal static void ApplyInterfaceSelection(IDeviceProperties properties, FeatureViewModel viewModel)
        {
            // Only the support flags are set here. No validation runs, so statuses stay as they
            // were until the next validation.
            InterfaceSelectionViewModelData viewModelData = (InterfaceSelectionViewModelData)viewModel;
            viewModelData.HasAmpDim = properties.SupportsAmpDim;
            viewModelData.Has1To10V = properties.Supports1To10V;
            viewModelData.HasLineSwitch = properties.SupportsLineSwitch;
        }
    }
}
