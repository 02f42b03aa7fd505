/*
 * Moves the selected interface and the DALI dimming curve between the view model, saved feature
 * files and the device. Saving turns each value into a one-row, one-column Int32 table keyed by
 * its item name. Loading reads those same keys back into a validated clone of the current model.
 * Device reads go through the script and land in the temp model via HandleFeatureDataReceived,
 * while writes send the current model's values, the curve only for DALI.
 */
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using FeatureInterfaceSelection;
using System;
using System.Data;
using Utility;

internal class InterfaceSelectionDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    public InterfaceSelectionDataHandler(InterfaceSelectionViewModel model)
        : base(model, FeatureSet.InterfaceSelection)
    {
    }

    private InterfaceSelectionViewModelData currentModel
    {
        get
        {
            return Model as InterfaceSelectionViewModelData;
        }
    }

    private InterfaceSelectionViewModelData tempModel
    {
        get
        {
            return TempModel as InterfaceSelectionViewModelData;
        }
    }

    public bool IsDataValidForSaving()
    {
        return Model.IsValid;
    }

    public FeatureData GetFeatureData(bool allowSaving)
    {
        // The FeatureData is created before the validity check, so an invalid model yields an
        // error message plus a FeatureData with no items rather than null.
        FeatureData featureData = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);
        if (!Model.IsValid)
        {
            string errorMessage = String.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId);
            InvokeErrorMessage(errorMessage);
            return featureData;
        }
        // With allowSaving false the result carries only id, extension and version; otherwise it
        // holds exactly the two items SetFeatureData later requires.
        if (allowSaving)
        {
            FeatureItemData item = new FeatureItemData()
            {
                ItemName = FeatureSet.InterfaceSelection.SelectedInterface,
                FeatureData = this.SelectedInterface()
            };
            featureData.ItemData.Add(item.ItemName, item);
            item = new FeatureItemData()
            {
                ItemName = FeatureSet.InterfaceSelection.DaliDimmingCurve,
                FeatureData = this.SelectedDimmingCurve()
            };
            featureData.ItemData.Add(item.ItemName, item);
        }
        return featureData;
    }

    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        // Both item keys must be present; a file missing either raises an error message and loads
        // nothing.
        if (!(data.ItemData.ContainsKey(FeatureSet.InterfaceSelection.DaliDimmingCurve) && data.ItemData.ContainsKey(FeatureSet.InterfaceSelection.SelectedInterface)))
        {
            string errorMessage = String.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, FeatureId);
            InvokeErrorMessage(errorMessage);
            return null;
        }
        if (allowLoadingConfiguration)
        {
            // The capability flags come from the current model, not the file, so loaded values are
            // judged against this device's support when Validate runs below.
            InterfaceSelectionViewModelData tempData = (InterfaceSelectionViewModelData)currentModel.Clone();
            tempData.HasAmpDim = currentModel.HasAmpDim;
            tempData.Has1To10V = currentModel.Has1To10V;
            tempData.HasLineSwitch = currentModel.HasLineSwitch;
            FeatureItemData itemData = data.ItemData[FeatureSet.InterfaceSelection.SelectedInterface];
            // The cell is unboxed straight to Int32, so a column holding another type throws
            // InvalidCastException; only the first row is read.
            tempData.SelectedInterface.Value = (Int32)itemData.FeatureData.Rows[0][FeatureSet.InterfaceSelection.SelectedInterface];
            itemData = data.ItemData[FeatureSet.InterfaceSelection.DaliDimmingCurve];
            tempData.SelectedDimmingCurve.Value = (Int32)itemData.FeatureData.Rows[0][FeatureSet.InterfaceSelection.DaliDimmingCurve];

            tempData.Validate();
            return tempData;
        }
        return null;
    }

    public override void ReadConfiguration() 
    {
        // Each read is tagged with the item name that HandleFeatureDataReceived compares against
        // to pick which temp-model field to fill.
        ExecuteReadWriteFunction(() => (Script as InterfaceSelectionScript).RefreshInterfaceSelection(ReadNode), FeatureSet.InterfaceSelection.SelectedInterface);
        ExecuteReadWriteFunction(() => (Script as InterfaceSelectionScript).RefreshDimmingCurve(ReadNode), FeatureSet.InterfaceSelection.DaliDimmingCurve); 
    }

    public override void WriteConfiguration()
    {
        // Values are copied into locals before the lambdas so each write sends the value taken at
        // this point.
        InterfacesBrividex selectedInterface = (InterfacesBrividex)currentModel.SelectedInterface.Value;
        ExecuteReadWriteFunction(() => (Script as InterfaceSelectionScript).SetInterfaceSelection(selectedInterface, WriteNode), FeatureSet.InterfaceSelection.SelectedInterface);
        // The dimming curve is written only when the selected interface is DALI; for any other
        // interface no curve write is issued.
        if (currentModel.SelectedInterface.Value == (Int32)InterfacesBrividex.DALI)
        {
            Int32 dimmingCurve = currentModel.SelectedDimmingCurve.Value;
            ExecuteReadWriteFunction(() => (Script as InterfaceSelectionScript).SetDimmingCurve(dimmingCurve, WriteNode), FeatureSet.InterfaceSelection.DaliDimmingCurve);
        }
    }

    public override void HandleFeatureDataReceived(string featureName)
    {
        // Received values go to tempModel, not Model; a feature name matching neither item is
        // ignored after its data is fetched.
        DataTable data = Script.GetData(featureName);
        if (featureName == FeatureSet.InterfaceSelection.SelectedInterface)
        {
            InterfacesBrividex selectedInterface = data.Rows[0].Field<InterfacesBrividex>(FeatureSet.InterfaceSelection.SelectedInterface);
            tempModel.SelectedInterface.Value = (Int32)selectedInterface;
        }
        else if (featureName == FeatureSet.InterfaceSelection.DaliDimmingCurve)
        {
            tempModel.SelectedDimmingCurve.Value = data.Rows[0].Field<Int32>(FeatureSet.InterfaceSelection.DaliDimmingCurve);
        }
   }
    #region Private Methods

    private DataTable SelectedInterface()
    {
        DataTable table = new DataTable();
        // For a selected interface of 2 this yields one Int32 column named by the
        // SelectedInterface key and one row holding 2, the shape SetFeatureData reads back.
        Int32 selectedInterface = currentModel.SelectedInterface.Value;
        table.Columns.Add(FeatureSet.InterfaceSelection.SelectedInterface, typeof(Int32));
        table.Rows.Add(selectedInterface);

        return table;
    }

    private DataTable SelectedDimmingCurve()
    {
        DataTable table = new DataTable();
        Int32 selectedDimmingCurve = currentModel.SelectedDimmingCurve.Value;
        table.Columns.Add(FeatureSet.InterfaceSelection.DaliDimmingCurve, typeof(Int32));
        table.Rows.Add(selectedDimmingCurve);

        return table;
    }
    #endregion
}
