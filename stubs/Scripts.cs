// Stand-in for the host's FeatureGenerics.Scripts and FeatureGenerics.DataHandler: a feature's
// script talks to a node through the ICommunicationManager; its data handler moves the
// script's data in and out of the view model. The host's comm queue runs each action at once.
using System;
using System.Collections.Generic;
using System.Data;
using CommLayer;
using CommLayerInterface;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;

namespace FeatureGenerics.Scripts
{
    public abstract class FeatureScript
    {
        private readonly ICommunicationManager commManager;

        protected FeatureScript(ICommunicationManager commManager, object specialParametersObject)
        {
            this.commManager = commManager;
        }

        /// <summary>The data read, a table per feature name.</summary>
        public Dictionary<string, DataTable> FeatureData { get; } = new Dictionary<string, DataTable>();

        /// <summary>Raised with the feature's name once a queued read has run.</summary>
        public event Action<string> FeatureDataReceived;

        public DataTable GetData(string featureName)
        {
            return FeatureData[featureName];
        }

        public abstract List<ushort> UsedMemoryBanks();

        protected void QueueAction(Action action, string featureName, ReadWriteStatus status, NetworkNode node)
        {
            action();
            if (status == ReadWriteStatus.Read)
                FeatureDataReceived?.Invoke(featureName);
        }

        protected void ReadMemoryBank(ushort bank, byte address, int length, Action<CommunicationMessage> handler, NetworkNode node)
        {
            handler(commManager.ReadMemoryBank(node, bank, address, length));
        }

        protected void WriteMemoryBank(ushort bank, byte address, byte[] data, NetworkNode node)
        {
            commManager.WriteMemoryBank(node, bank, address, data);
        }

        protected void UnlockMemoryBank(ushort bank, NetworkNode node)
        {
            commManager.SetMemoryBankLock(node, bank, false);
        }

        protected void LockMemoryBank(ushort bank, NetworkNode node)
        {
            commManager.SetMemoryBankLock(node, bank, true);
        }

        protected void ReadCommand(int command, Action<CommunicationMessage> handler, NetworkNode node)
        {
            handler(commManager.SendCommand(node, command, new byte[0]));
        }

        protected void WriteCommand(int command, byte[] data, NetworkNode node)
        {
            commManager.SendCommand(node, command, data);
        }
    }
}

namespace FeatureGenerics.DataHandler
{
    using FeatureGenerics.Scripts;

    public abstract class FeatureDataHandlerBase
    {
        private FeatureScript script;

        protected FeatureDataHandlerBase(FeatureViewModel model, Feature feature)
        {
            Model = model;
            TempModel = (FeatureViewModel)model.Clone();
            FeatureId = feature.FeatureId;
        }

        public FeatureViewModel Model { get; }

        /// <summary>The clone of the model that a read fills.</summary>
        public FeatureViewModel TempModel { get; set; }

        public string FeatureId { get; }
        public NetworkNode ReadNode { get; set; }
        public NetworkNode WriteNode { get; set; }

        public FeatureScript Script
        {
            get { return script; }
            set
            {
                script = value;
                script.FeatureDataReceived += HandleFeatureDataReceived;
            }
        }

        /// <summary>Raised with a message for the host to show.</summary>
        public event Action<string> ErrorMessage;

        public abstract void ReadConfiguration();
        public abstract void WriteConfiguration();

        public virtual void HandleFeatureDataReceived(string featureName) { }

        protected void ExecuteReadWriteFunction(Action action, string featureName)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                InvokeErrorMessage(featureName + ": " + e.Message);
            }
        }

        protected void InvokeErrorMessage(string message)
        {
            ErrorMessage?.Invoke(message);
        }
    }
}
