/*
 * Plugs the interface-selection feature into the host. It creates the feature's view model and the
 * data handler that saves, loads, reads and writes it. It also supplies the device script that the
 * data handler drives and fills a view model from device properties.
 */
using FeatureGenerics.ViewModel;
using CommLayer;
using FeatureGenerics.DataHandler;

using FeatureGenerics.Interfaces;
using Utility;
using FeatureGenerics.Scripts;
using NetworkLayout;
using DeviceLayerInterface;

namespace FeatureInterfaceSelection
{
    public class FeatureInterfaceSelection : IFeaturePlugin
    {
        public string FeatureId
        {
            get
            {
                return FeatureSet.InterfaceSelection.FeatureId;
            }
        }

        public FeatureDataHandlerBase GetDataHandler
            (
                FeatureViewModel viewModel,
                IFeatures featureSet = null,
                PrivilegesData privilegesData = null
            )
        {
            // The view model is cast with as, so passing any other view model type hands the data
            // handler a null model.
            return new InterfaceSelectionDataHandler(viewModel as InterfaceSelectionViewModel);
        }

        public FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null)
        {
            // Only the script id "Interfaces" yields a script; any other id returns null, so
            // callers must check the result.
            switch (scriptId)
            {
                case ("Interfaces"):
                    return new InterfaceSelectionScript(commManager);

                default:
                    return null;
            }
        }

        public FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null   )
        {
            return new InterfaceSelectionViewModel(FeatureSet.InterfaceSelection.FeatureId, FeatureSet.InterfaceSelection.ShortName, featureVersion,null);
        }

        public void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null)
        {
            FeatureSettingsSynchronizer.ApplyInterfaceSelection(properties, viewModel);
        }
    }
}
