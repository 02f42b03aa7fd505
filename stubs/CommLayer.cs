// Stand-in for the host's CommLayer, CommLayerInterface, NetworkLayout and DeviceLayerInterface:
// how a script reaches a node on the bus, and the host's record of what a driver supports.
using CommLayerInterface;
using NetworkLayout;

namespace CommLayer
{
    public interface ICommunicationManager
    {
        CommunicationMessage ReadMemoryBank(NetworkNode node, ushort bank, byte address, int length);
        void WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] data);
        void SetMemoryBankLock(NetworkNode node, ushort bank, bool locked);
        /// <summary>Sends a DALI command with its data and returns the node's answer.</summary>
        CommunicationMessage SendCommand(NetworkNode node, int command, byte[] data);
    }
}

namespace CommLayerInterface
{
    public enum ReadWriteStatus { Read, Write }

    public class CommunicationMessage
    {
        public byte[] Data { get; set; }
    }
}

namespace NetworkLayout
{
    public class NetworkNode { }
}

namespace DeviceLayerInterface
{
    public interface IDeviceProperties
    {
        bool SupportsAmpDim { get; }
        bool Supports1To10V { get; }
        bool SupportsLineSwitch { get; }
    }
}
