/*
 * Checks the plug-in against the DaliDriver stub, wired as the example wires it, with a driver
 * that supports only 1-10V. xUnit builds a new instance for each test, so every test starts with a
 * fresh driver, model, handler and error list. Driver effects are read from its memory bank,
 * DimmingCurve and Log.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Driver;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using FeatureInterfaceSelection;
using Xunit;
using Plugin = FeatureInterfaceSelection.FeatureInterfaceSelection;

public class InterfaceSelectionTests
{
    private readonly Plugin plugin = new Plugin();
    private readonly DaliDriver driver = new DaliDriver { Supports1To10V = true };
    private readonly InterfaceSelectionViewModel model;
    private readonly FeatureDataHandlerBase handler;
    private readonly List<string> errors = new List<string>();

    public InterfaceSelectionTests()
    {
        model = (InterfaceSelectionViewModel)plugin.GetViewModel(1);
        plugin.InitializeViewModel(driver, model);
        handler = plugin.GetDataHandler(model);
        handler.Script = plugin.GetScript("Interfaces", driver);
        handler.ReadNode = handler.WriteNode = driver.Node;
        handler.ErrorMessage += errors.Add;
    }

    /// <summary>
    /// Gives the clone the handler made of the model, which a read fills; the model keeps its
    /// values until Copy.
    /// </summary>
    private InterfaceSelectionViewModelData Read()
    {
        handler.ReadConfiguration();
        return (InterfaceSelectionViewModelData)handler.TempModel;
    }

    [Fact]
    public void GetViewModel_GivesDefaults()
    {
        Assert.Equal("InterfaceSelection", plugin.FeatureId);
        Assert.Equal(plugin.FeatureId, model.FeatureId);
        Assert.Equal("Interface Selection", model.ReadableName);
        Assert.False(model.HasEnabled);
        // The interface range 0..10 is wider than the four enum members, so 4 passes the range
        // check and is left to the validator.
        Assert.Equal((0, 0, 10, "Interface"), (model.SelectedInterface.Value, model.SelectedInterface.Min, model.SelectedInterface.Max, model.SelectedInterface.ReadableName));
        Assert.Equal((0, 0, 1, "DALI dimming curve"), (model.SelectedDimmingCurve.Value, model.SelectedDimmingCurve.Min, model.SelectedDimmingCurve.Max, model.SelectedDimmingCurve.ReadableName));
    }

    [Fact]
    public void InitializeViewModel_TakesWhatDriverSupports()
    {
        var other = (InterfaceSelectionViewModel)plugin.GetViewModel(1);
        plugin.InitializeViewModel(new DaliDriver { SupportsAmpDim = true, SupportsLineSwitch = true }, other);
        Assert.Equal((true, false, true), (other.HasAmpDim, other.Has1To10V, other.HasLineSwitch));
    }

    [Fact]
    public void ValueOutsideRange_MakesModelInvalid()
    {
        // 2 is above Max 1, so the change event runs Validate, which sets Error; setting 1 clears
        // it.
        model.SelectedDimmingCurve.Value = 2;
        Assert.False(model.IsValid);
        Assert.Equal(ParameterStatus.Error, model.SelectedDimmingCurve.Status);
        model.SelectedDimmingCurve.Value = 1;
        Assert.True(model.IsValid);
    }

    [Theory]
    [InlineData(false, InterfacesBrividex.Analog_1_10V, "1-10V")]
    [InlineData(false, InterfacesBrividex.AmpDim, "AmpDim")]
    [InlineData(false, InterfacesBrividex.Line_SW, "line switch")]
    [InlineData(true, InterfacesBrividex.Line_SW + 1, "not supported")]
    [InlineData(true, InterfacesBrividex.AmpDim, null)]
    public void Validator_MarksInterfaceTheDriverLacks(bool supported, InterfacesBrividex selected, string message)
    {
        // Each case moves SelectedInterface off its default 0, so the Value setter fires and
        // validation sees these flags; selecting DALI would fire nothing.
        model.HasAmpDim = model.Has1To10V = model.HasLineSwitch = supported;
        model.SelectedInterface.Value = (int)selected;
        Assert.Equal(message == null ? ParameterStatus.Ok : ParameterStatus.Recommended, model.SelectedInterface.Status);
        if (message != null)
            Assert.Contains(message, model.SelectedInterface.StatusMessage);
        Assert.True(model.IsValid);
    }

    [Fact]
    public void ReadConfiguration_FillsTempModel()
    {
        // Byte 13 of bank 0xCB6A holds the interface, here AmpDim (2); the curve comes from
        // DimmingCurve through the stub's query command.
        driver.Bank(0xCB6A)[13] = (byte)InterfacesBrividex.AmpDim;
        driver.DimmingCurve = 1;
        InterfaceSelectionViewModelData read = Read();
        Assert.Equal((2, 1), (read.SelectedInterface.Value, read.SelectedDimmingCurve.Value));
        Assert.False(model.EqualsViewModelFromDevice(read, true, true));
        model.Copy(read);
        Assert.True(model.EqualsViewModelFromDevice(read, true, true));
        Assert.Empty(errors);
    }

    [Fact]
    public void Read_InterfaceByteAbove4_BecomesMinusOne()
    {
        // 5 names no enum member, and the read is expected to give -1, below SelectedInterface's
        // Min of 0.
        driver.Bank(0xCB6A)[13] = 5;
        Assert.Equal(-1, Read().SelectedInterface.Value);
    }

    [Fact]
    public void WriteConfiguration_WritesInterfaceAndDaliCurve()
    {
        driver.Bank(0xCB6A)[13] = 3;
        model.SelectedDimmingCurve.Value = 1;
        handler.WriteConfiguration();
        // Byte 13 gets 0 (DALI) and the bank is unlocked and locked. Then curve 1 goes out with
        // the select command and 0 with the DTR command. Banks are logged in hex and addresses in
        // decimal.
        Assert.Equal(new[] { "write CB6A 13 0", "unlock CB6A", "lock CB6A", "command 600E3 1", "command 101 0" }, driver.Log);
        Assert.Equal((0, 1), (Read().SelectedInterface.Value, (int)driver.DimmingCurve));
    }

    [Fact]
    public void Write_CurveOnlyForDali()
    {
        model.SelectedInterface.Value = (int)InterfacesBrividex.Analog_1_10V;
        model.SelectedDimmingCurve.Value = 1;
        handler.WriteConfiguration();
        // With a non-DALI interface only the byte is written; no curve command goes out although
        // the curve is 1.
        Assert.Equal(new[] { "write CB6A 13 1", "unlock CB6A", "lock CB6A" }, driver.Log);
    }

    [Fact]
    public void Write_CurveOutsideRange_IsRefused()
    {
        model.SelectedDimmingCurve.Value = 5;
        handler.WriteConfiguration();
        // The curve write is refused with one error naming the parameter; the byte write, unlock
        // and lock still run and the curve stays 0.
        Assert.Contains("DALI dimming curve", Assert.Single(errors));
        Assert.Equal(3, driver.Log.Count);
        Assert.Equal(0, driver.DimmingCurve);
    }

    [Fact]
    public void GetFeatureData_SavesBothItems()
    {
        model.SelectedDimmingCurve.Value = 1;
        var fileHandler = (IFileDataHandler)handler;
        Assert.True(fileHandler.IsDataValidForSaving());
        FeatureData data = fileHandler.GetFeatureData(true);
        Assert.Equal(new[] { "SelectedInterface", "DaliDimmingCurve" }, data.ItemData.Keys);
        DataTable curve = data.ItemData["DaliDimmingCurve"].FeatureData;
        Assert.Equal(1, Assert.Single(curve.Rows.Cast<DataRow>()).Field<int>("DaliDimmingCurve"));
        Assert.Equal(typeof(int), data.ItemData["SelectedInterface"].FeatureData.Columns["SelectedInterface"].DataType);
    }

    [Fact]
    public void Save_InvalidModel_GivesErrorAndNoItems()
    {
        model.SelectedDimmingCurve.Value = 5;
        var fileHandler = (IFileDataHandler)handler;
        Assert.False(fileHandler.IsDataValidForSaving());
        // An Error status stops saving: the record comes back empty and one error is raised.
        Assert.Empty(fileHandler.GetFeatureData(true).ItemData);
        Assert.Single(errors);
    }

    [Fact]
    public void SetFeatureData_LoadsValidatedCopy()
    {
        var fileHandler = (IFileDataHandler)handler;
        model.SelectedInterface.Value = (int)InterfacesBrividex.AmpDim;
        FeatureData data = fileHandler.GetFeatureData(true);
        model.SelectedInterface.Value = 0;
        var loaded = (InterfaceSelectionViewModelData)fileHandler.SetFeatureData(data, true, true);
        Assert.Equal(2, loaded.SelectedInterface.Value);
        Assert.Equal(ParameterStatus.Recommended, loaded.SelectedInterface.Status);
        // Support flags are not saved items, yet the copy carries Has1To10V as the model does,
        // which is why AmpDim is only Recommended.
        Assert.True(loaded.Has1To10V);
        // Loading returns a new view model; the model itself keeps 0.
        Assert.Equal(0, model.SelectedInterface.Value);
        data.ItemData.Remove("DaliDimmingCurve");
        // A record missing one of its two items loads as null with a single error.
        Assert.Null(fileHandler.SetFeatureData(data, true, true));
        Assert.Single(errors);
    }

    [Fact]
    public void EqualsAndCopy_CompareValuesAndDriverFlags()
    {
        var clone = (InterfaceSelectionViewModelData)model.Clone();
        Assert.True(model.Equals(clone));
        clone.HasAmpDim = true;
        // Support flags count in Equals through ExtendedEquals, and Copy brings them over.
        Assert.False(model.Equals(clone));
        Assert.False(model.ExtendedEquals(clone));
        model.Copy(clone);
        Assert.True(model.Equals(clone));
        clone.SelectedDimmingCurve.Value = 1;
        Assert.False(model.Equals(clone));
        Assert.False(model.EqualsViewModelFromDevice(clone, false, true));
        model.SelectedInterface.Value = clone.SelectedInterface.Value = 1;
        // With both on Analog_1_10V (1), the curves 0 and 1 compare equal, so the device
        // comparison is expected to count the curve only for DALI.
        Assert.True(model.EqualsViewModelFromDevice(clone, false, true));
    }
}
