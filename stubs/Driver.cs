// Stand-in for a DALI LED driver (a device, not rebuilt): it holds its memory banks,
// dimming curve and DTR, answers reads from them, takes writes, and logs what it is sent.
using System;
using System.Collections.Generic;
using CommLayer;
using CommLayerInterface;
using DeviceLayerInterface;
using NetworkLayout;

namespace Driver
{
    public class DaliDriver : ICommunicationManager, IDeviceProperties
    {
        private const int SET_DTR_CMD = 0x101;
        private const int SELECT_DIM_CURVE_CMD = 0x600E3;
        private const int QUERY_DIM_CURVE_CMD = 0x600EE;

        private readonly Dictionary<ushort, byte[]> banks = new Dictionary<ushort, byte[]>();

        public NetworkNode Node { get; } = new NetworkNode();
        public byte DimmingCurve { get; set; }
        public byte Dtr { get; private set; }
        public List<string> Log { get; } = new List<string>();

        public bool SupportsAmpDim { get; set; }
        public bool Supports1To10V { get; set; }
        public bool SupportsLineSwitch { get; set; }

        public byte[] Bank(ushort bank)
        {
            if (!banks.TryGetValue(bank, out byte[] bytes))
                banks[bank] = bytes = new byte[256];
            return bytes;
        }

        public CommunicationMessage ReadMemoryBank(NetworkNode node, ushort bank, byte address, int length)
        {
            return new CommunicationMessage { Data = Bank(bank)[address..(address + length)] };
        }

        public void WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] data)
        {
            data.CopyTo(Bank(bank), address);
            Log.Add($"write {bank:X} {address} {string.Join(",", data)}");
        }

        public void SetMemoryBankLock(NetworkNode node, ushort bank, bool locked)
        {
            Log.Add($"{(locked ? "lock" : "unlock")} {bank:X}");
        }

        public CommunicationMessage SendCommand(NetworkNode node, int command, byte[] data)
        {
            Log.Add($"command {command:X} {string.Join(",", data)}");
            switch (command)
            {
                case SELECT_DIM_CURVE_CMD:
                    DimmingCurve = data[0];
                    break;
                case SET_DTR_CMD:
                    Dtr = data[0];
                    break;
                case QUERY_DIM_CURVE_CMD:
                    return new CommunicationMessage { Data = new[] { DimmingCurve } };
                default:
                    throw new NotSupportedException($"Command {command:X} is not known to the driver.");
            }
            return new CommunicationMessage { Data = new byte[0] };
        }
    }
}
