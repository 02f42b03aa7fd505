// Example: does the host program's part for one driver stand-in, through the plug-in's own classes.
// Arguments: interface (InterfacesBrividex name or number), DALI dimming curve, what the driver
// supports (comma list of AmpDim, 1-10V, LineSwitch).
using System;
using System.Linq;
using Driver;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using FeatureInterfaceSelection;
using Plugin = FeatureInterfaceSelection.FeatureInterfaceSelection;

// Walks the host's sequence against a driver stub: the view model is created and initialized,
// script and data handler are joined, the driver is read into the model, the first two arguments
// are applied, written and read back, and then the model is saved to a project record and loaded
// again. The support list drops blank entries and matches names exactly, so "AmpDim,,1-10V"
// enables two interfaces and a missing third argument enables none.
string[] supported = args.ElementAtOrDefault(2)?.Split(',', StringSplitOptions.RemoveEmptyEntries) ?? new string[0];
var plugin = new Plugin();
var driver = new DaliDriver
{
    SupportsAmpDim = supported.Contains("AmpDim"),
    Supports1To10V = supported.Contains("1-10V"),
    SupportsLineSwitch = supported.Contains("LineSwitch")
};
Console.WriteLine($"1. Driver supports: {(supported.Length == 0 ? "none" : string.Join(", ", supported))}");

var model = (InterfaceSelectionViewModel)plugin.GetViewModel(1);
plugin.InitializeViewModel(driver, model);
Console.WriteLine($"2. View model {model.FeatureId}: AmpDim {model.HasAmpDim}, 1-10V {model.Has1To10V}, line switch {model.HasLineSwitch}");

FeatureDataHandlerBase handler = plugin.GetDataHandler(model);
// Setting Script subscribes the handler to the script's read notifications, so it is done before
// the first read.
handler.Script = plugin.GetScript("Interfaces", driver);
handler.ReadNode = handler.WriteNode = driver.Node;
handler.ErrorMessage += message => Console.WriteLine($"   error: {message}");
Console.WriteLine("3. Script and data handler joined");

string Describe(InterfaceSelectionViewModelData m) =>
    $"interface {(InterfacesBrividex)m.SelectedInterface.Value}, dimming curve {m.SelectedDimmingCurve.Value}";

handler.ReadConfiguration();
var read = (InterfaceSelectionViewModelData)handler.TempModel;
// With compareEnable false only the configuration is compared; Copy then starts the model from
// what the driver holds.
Console.WriteLine($"4. Read {Describe(read)}; model matched driver: {model.EqualsViewModelFromDevice(read, false, true)}");
model.Copy(read);

model.SelectedInterface.Value = (int)Enum.Parse<InterfacesBrividex>(args.ElementAtOrDefault(0) ?? "DALI");
model.SelectedDimmingCurve.Value = int.Parse(args.ElementAtOrDefault(1) ?? "0");
// An interface the driver lacks is only marked Recommended, so the model can stay valid; a curve
// outside 0..1 makes it invalid.
Console.WriteLine($"5. Set {Describe(model)}; valid: {model.IsValid}");
foreach (Parameter parameter in model.Parameters.Values)
    Console.WriteLine($"   {parameter.ReadableName}: {parameter.Status} {parameter.StatusMessage}");

handler.WriteConfiguration();
handler.ReadConfiguration();
Console.WriteLine($"6. Driver now holds {Describe(read)}");

var fileHandler = (IFileDataHandler)handler;
FeatureData data = fileHandler.GetFeatureData(true);
var loaded = (InterfaceSelectionViewModelData)fileHandler.SetFeatureData(data, true, true);
Console.WriteLine(loaded == null ? "7. Nothing loaded" : $"7. Saved and loaded {Describe(loaded)}");
