// Stand-in for the host's FeatureGenerics.ViewModel: the base of a feature's view model
// and its parameters, with range checks, validation and change events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FeatureGenerics.ViewModel
{
    public enum ParameterStatus { Ok, Recommended, Error }

    public abstract class Parameter
    {
        protected Parameter(string name, string readableName)
        {
            Name = name;
            ReadableName = readableName;
        }

        public string Name { get; }
        public string ReadableName { get; }
        public ParameterStatus Status { get; set; }
        public string StatusMessage { get; set; }

        public event EventHandler ValueChanged;

        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Resets the status, then sets Error where the value is outside Min..Max.</summary>
        internal abstract void CheckRange();

        internal abstract void CopyFrom(Parameter other);
    }

    public class Parameter<T> : Parameter where T : IComparable<T>
    {
        private T value;

        public Parameter(string name, string readableName) : base(name, readableName) { }

        public T Min { get; set; }
        public T Max { get; set; }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                    return;
                this.value = value;
                OnValueChanged();
            }
        }

        internal override void CheckRange()
        {
            bool inRange = Value.CompareTo(Min) >= 0 && Value.CompareTo(Max) <= 0;
            Status = inRange ? ParameterStatus.Ok : ParameterStatus.Error;
            StatusMessage = inRange ? null : $"{ReadableName} must be from {Min} to {Max}.";
        }

        internal override void CopyFrom(Parameter other)
        {
            var parameter = (Parameter<T>)other;
            Min = parameter.Min;
            Max = parameter.Max;
            Value = parameter.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is Parameter<T> other && EqualityComparer<T>.Default.Equals(Value, other.Value);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }

    public abstract class FeatureViewModel
    {
        protected FeatureViewModel(string featureId, string readableName, int featureVersion, int? featureIdExtension)
        {
            FeatureId = featureId;
            ReadableName = readableName;
            FeatureVersion = featureVersion;
            FeatureIdExtension = featureIdExtension;
        }

        public string FeatureId { get; }
        public string ReadableName { get; }
        public int FeatureVersion { get; }
        public int? FeatureIdExtension { get; }
        public bool HasEnabled { get; set; }
        public bool FeatureEnabled { get; set; }
        public Dictionary<string, Parameter> Parameters { get; protected set; }
        public Action<FeatureViewModel> ValidateModelDelegate { get; set; }
        public Action<FeatureViewModel> CorrectModelDelegate { get; set; }

        public bool IsValid => Parameters.Values.All(p => p.Status != ParameterStatus.Error);

        /// <summary>Raised after a change; the argument tells whether a parameter changed it.</summary>
        public event EventHandler<bool> ViewModelChanged;

        public abstract void InitializeParameterDictionary();
        public abstract object Clone();
        public abstract bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration);
        public abstract bool ExtendedEquals(FeatureViewModel other);

        public void Validate()
        {
            foreach (Parameter parameter in Parameters.Values)
                parameter.CheckRange();
            ValidateModelDelegate?.Invoke(this);
        }

        public virtual void Copy(FeatureViewModel model)
        {
            HasEnabled = model.HasEnabled;
            FeatureEnabled = model.FeatureEnabled;
            foreach (var parameter in model.Parameters)
                Parameters[parameter.Key].CopyFrom(parameter.Value);
        }

        protected void SubscribeEvents()
        {
            foreach (Parameter parameter in Parameters.Values)
                parameter.ValueChanged += OnParameterChanged;
        }

        protected void UnsubscribeEvents()
        {
            foreach (Parameter parameter in Parameters.Values)
                parameter.ValueChanged -= OnParameterChanged;
        }

        protected void InvokeViewModelChanged(bool byParameter)
        {
            ViewModelChanged?.Invoke(this, byParameter);
        }

        private void OnParameterChanged(object sender, EventArgs e)
        {
            Validate();
            InvokeViewModelChanged(true);
        }

        public override bool Equals(object obj)
        {
            return obj is FeatureViewModel other
                && FeatureId == other.FeatureId
                && FeatureVersion == other.FeatureVersion
                && HasEnabled == other.HasEnabled
                && FeatureEnabled == other.FeatureEnabled
                && Parameters.All(p => other.Parameters.TryGetValue(p.Key, out Parameter o) && p.Value.Equals(o))
                && ExtendedEquals(other);
        }

        public override int GetHashCode()
        {
            return FeatureId.GetHashCode();
        }
    }
}
