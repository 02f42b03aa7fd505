/*
 * Checks an interface-selection view model's selected interface against the device's capability
 * flags and flags choices the device lacks. A selected interface whose capability flag is false,
 * or any value above Line_SW, sets the parameter's status to Recommended with a matching message
 * instead of throwing.
 */
using FeatureGenerics.ViewModel;
using System;
using DeviceLayerInterface;
using FeatureInterfaceSelection;
using FeatureGenerics;
using Utility;

static class InterfaceSelectionValidator
{
    internal static void ValidateViewModel(FeatureViewModel viewModel)
    {
        // Any view model that is not InterfaceSelectionViewModelData throws ArgumentException
        // naming the feature's short name.
        InterfaceSelectionViewModelData viewModelData = viewModel as InterfaceSelectionViewModelData;
        if (viewModelData == null)
            throw new ArgumentException(String.Format(FeatureGenerics.FeatureGenericStrings.Validator_IncorrectModelProvided, FeatureSet.InterfaceSelection.ShortName));


        // A missing capability only matters when that very interface is selected; with Has1To10V
        // false but AmpDim selected, this check does nothing.
        if (viewModelData.Has1To10V == false)
        {
            if (viewModelData.SelectedInterface.Value == ((Int32)InterfacesBrividex.Analog_1_10V))
            {
                viewModelData.SelectedInterface.Status = ParameterStatus.Recommended;
                viewModelData.SelectedInterface.StatusMessage = Strings.Validator_1To10VNotSupported;
            }
        }

        if (viewModelData.HasAmpDim == false)
        {
            if (viewModelData.SelectedInterface.Value == ((Int32)InterfacesBrividex.AmpDim))
            {
                viewModelData.SelectedInterface.Status = ParameterStatus.Recommended;
                viewModelData.SelectedInterface.StatusMessage = Strings.Validator_AmpDimNotSupported;
            }
        }

        if (viewModelData.HasLineSwitch == false)
        {
            if (viewModelData.SelectedInterface.Value == ((Int32)InterfacesBrividex.Line_SW))
            {
                viewModelData.SelectedInterface.Status = ParameterStatus.Recommended;
                viewModelData.SelectedInterface.StatusMessage = Strings.Validator_LineSwitchNotSupported;
            }
        }
        // Values beyond Line_SW are flagged whatever the capability flags say.
        if (viewModelData.SelectedInterface.Value > ((Int32)InterfacesBrividex.Line_SW))
        {
            viewModelData.SelectedInterface.Status = ParameterStatus.Recommended;
            viewModelData.SelectedInterface.StatusMessage = Strings.Validator_InterfaceNotSupported;
        }

    }

    internal static void Validate(FeatureViewModel viewModel)
    {
        ValidateViewModel(viewModel);
    }
}
