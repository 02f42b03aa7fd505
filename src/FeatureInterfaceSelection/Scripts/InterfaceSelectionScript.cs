/*
 * Reads and writes a node's interface selection and DALI dimming curve by queuing communication
 * actions, and records each value read back in a per-feature DataTable. Each public entry point
 * clears the matching table and hands a lambda to QueueAction, tagged with the feature key, the
 * read/write status and the node. When the queue runs the lambda, it performs the memory-bank or
 * command exchange. Read replies arrive in the handler methods, which take the first data byte and
 * add it as a new row. Write paths clear the table but add no row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using NetworkLayout;
using FeatureGenerics.Scripts;
using CommLayer;
using CommLayerInterface;
using FeatureGenerics;

/// <summary>
/// Feature Interface Selection
/// </summary>
class InterfaceSelectionScript : FeatureScript
{
	#region Constants

	//MemoryBank address
	private const ushort INTERFACE_SELECTION_MB = 0xCB6A;
	/// <summary>
	/// Byte offset inside the memory bank where the one-byte interface selection sits; reading and
	/// writing both use it.
	/// </summary>
	private const byte INTERFACE_SELECTION_ADDR = 13;
	private const int SET_DTR_CMD = 0x101;
	private const int SELECT_DIM_CURVE_CMD = 0x600E3;
	private const int QUERY_DIM_CURVE_CMD = 0x600EE;

	#endregion

	#region Constructors

	/// <summary>
	/// Registers one single-column table per feature key under that same key; every other method
	/// looks tables up by these keys, so they must exist before any refresh or set call.
	/// </summary>
	public InterfaceSelectionScript(CommLayer.ICommunicationManager commManager)
		: base(commManager, null)
	{
		#region Feature Data Setup

		DataTable selectedInterfaceFeatureData = new DataTable();
		// The column is typed with the enum, so a row stores the interface as its enum value.
		selectedInterfaceFeatureData.Columns.Add(Utility.FeatureSet.InterfaceSelection.SelectedInterface, typeof(FeatureInterfaceSelection.InterfacesBrividex));

		base.FeatureData.Add(Utility.FeatureSet.InterfaceSelection.SelectedInterface, selectedInterfaceFeatureData);


		DataTable selectedDimCurveFeatureData = new DataTable();
		// The curve column holds the raw integer that the device reply carries.
		selectedDimCurveFeatureData.Columns.Add(Utility.FeatureSet.InterfaceSelection.DaliDimmingCurve, typeof(int));

		base.FeatureData.Add(Utility.FeatureSet.InterfaceSelection.DaliDimmingCurve, selectedDimCurveFeatureData);

		#endregion
	}

	#endregion

	#region Public Methods

	public override List<ushort> UsedMemoryBanks()
	{
		// Only the interface-selection bank is listed, because the dimming curve travels by
		// commands rather than a memory bank.
		return new List<ushort>() { INTERFACE_SELECTION_MB };
	}

	internal void RefreshInterfaceSelection(NetworkLayout.NetworkNode node)
	{
		// Clearing before queuing leaves the table empty until the read handler adds a row, so an
		// empty table means no value has been read yet.
		this.FeatureData[Utility.FeatureSet.InterfaceSelection.SelectedInterface].Clear();
		// The node is captured by the lambda and the read happens only when the queue executes it.
		base.QueueAction(() => { this.ReadInterfaceSelection(node); }, Utility.FeatureSet.InterfaceSelection.SelectedInterface, CommLayerInterface.ReadWriteStatus.Read, node);
	}

	/// <summary>
	/// Sets the selected interface 
	/// </summary>
	/// <param name="selectedInterface"></param> New Interface 
	/// <param name="node"></param>
	internal void SetInterfaceSelection(FeatureInterfaceSelection.InterfacesBrividex selectedInterface, NetworkLayout.NetworkNode node)
	{
		// Nothing re-adds a row after a write, so a refresh is needed before the table shows the
		// value again.
		this.FeatureData[Utility.FeatureSet.InterfaceSelection.SelectedInterface].Clear();
		base.QueueAction(() => { this.WriteInterfaceSelection(selectedInterface, node); }, Utility.FeatureSet.InterfaceSelection.SelectedInterface, CommLayerInterface.ReadWriteStatus.Write, node);
	}

	/// <summary>
	/// Queues query dali dim curve in commqueue
	/// </summary>
	/// <param name="node"></param>
	internal void RefreshDimmingCurve(NetworkLayout.NetworkNode node)
	{
		this.FeatureData[Utility.FeatureSet.InterfaceSelection.DaliDimmingCurve].Clear();
		base.QueueAction(() => { this.ReadDaliDimCurve(node); }, Utility.FeatureSet.InterfaceSelection.DaliDimmingCurve, CommLayerInterface.ReadWriteStatus.Read, node);
	}
		private void ReadDaliDimCurve(NetworkLayout.NetworkNode node)
		{
			// The query reply is passed to HandleDaliDimCurve, which stores its first byte.
			this.ReadCommand(QUERY_DIM_CURVE_CMD, this.HandleDaliDimCurve, node);
		}

	/// <summary>
	/// Queues set Dali dim curve in comm queue
	/// </summary>
	/// <param name="dimCurve"></param> Dim Curve to set
	/// <param name="node"></param>
	internal void SetDimmingCurve(int dimCurve, NetworkLayout.NetworkNode node)
	{
		// Only 0 and 1 pass; for example, 2 or -1 throws before the table is cleared or anything
		// is queued.
		if (dimCurve > 1 || dimCurve < 0)
		{
			throw new ArgumentException(string.Format(FeatureGenerics.FeatureGenericStrings.Script_FeatureValueNotWithinRange, "DALI dimming curve", "0 to 3"));
		}

		this.FeatureData[Utility.FeatureSet.InterfaceSelection.DaliDimmingCurve].Clear();

		base.QueueAction(() => { this.WriteDaliDimCurve(dimCurve, node); }, Utility.FeatureSet.InterfaceSelection.DaliDimmingCurve, CommLayerInterface.ReadWriteStatus.Write, node);
	}

	#endregion

	#region Private Methods

	private void HandleInterfaceSelectionMessage(CommLayerInterface.CommunicationMessage message)
	{
		// Only the first data byte is used; a byte of 3 is kept as is, while 7 exceeds 4 and
		// becomes -1.
		int currentInterface = message.Data[0];
		if (currentInterface > 4)
		{
			currentInterface = -1;
		}
		else if (currentInterface < 0)
		{
			currentInterface = -1;
		}
		// The cast does not check that the number is a defined enum member, so -1 is stored as an
		// enum value.
		SaveState((FeatureInterfaceSelection.InterfacesBrividex)currentInterface);
	}

	/// <summary>
	/// Saves the current interface in featuredata table
	/// </summary>
	/// <param name="selectedInterface"></param> Interface to be stored
	private void SaveState(FeatureInterfaceSelection.InterfacesBrividex selectedInterface)
	{
		DataRowCollection rows = this.FeatureData[Utility.FeatureSet.InterfaceSelection.SelectedInterface].Rows;
		// Rows are added, not replaced; because every caller clears first, a single read leaves
		// exactly one row.
		rows.Add(selectedInterface);
	}

	//Reads Interface Selection
	private void ReadInterfaceSelection(NetworkLayout.NetworkNode node)
	{
		// Requests one byte at the selection offset, and HandleInterfaceSelectionMessage receives
		// the reply.
		this.ReadMemoryBank(INTERFACE_SELECTION_MB, INTERFACE_SELECTION_ADDR, 1, this.HandleInterfaceSelectionMessage, node);
	}

	//Writes Interface Selection
	private void WriteInterfaceSelection(FeatureInterfaceSelection.InterfacesBrividex interfaceType, NetworkLayout.NetworkNode node)
	{
		// The enum value is narrowed to a single byte for the write.
		this.WriteMemoryBank(INTERFACE_SELECTION_MB, INTERFACE_SELECTION_ADDR, new byte[] { (byte)interfaceType }, node);
		this.UnlockMemoryBank(INTERFACE_SELECTION_MB, node);
		this.LockMemoryBank(INTERFACE_SELECTION_MB, node);
	}
	private void HandleDaliDimCurve(CommLayerInterface.CommunicationMessage message)
	{
		// Unlike the interface handler, the curve byte is stored without any range mapping.
		int dimCurve = message.Data[0];
		this.SaveDaliDimCurve(dimCurve);
	}

	/// <summary>
	/// Sends Dali dim curve request to the node
	/// </summary>
	/// <param name="dimCurve"></param> Dim Curve to set node at
	/// <param name="node"></param>
	private void WriteDaliDimCurve(int dimCurve, NetworkLayout.NetworkNode node)
	{
		// The select-curve command carrying the value as one byte is sent before the DTR command
		// carrying zero.
		this.WriteCommand(SELECT_DIM_CURVE_CMD, new byte[] { (byte)dimCurve }, node);
		this.WriteCommand(SET_DTR_CMD, new byte[] { 0 }, node);
	}

	/// <summary>
	/// Saves dim curve in features table
	/// </summary>
	/// <param name="dimCurve"></param>
	private void SaveDaliDimCurve(int dimCurve)
	{
		DataRowCollection rows = this.FeatureData[Utility.FeatureSet.InterfaceSelection.DaliDimmingCurve].Rows;
		rows.Add(dimCurve);
	}

	#endregion
}
