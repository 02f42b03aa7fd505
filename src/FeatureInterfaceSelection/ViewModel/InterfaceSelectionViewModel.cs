/*
 * Holds a feature's interface and DALI dimming-curve settings as two integer parameters plus three
 * capability flags, and defines how two such models copy and compare. The data class builds the
 * parameter dictionary, sets defaults and plugs in validator delegates, and it clones through a
 * private copy constructor. Comparison against a device checks the dimming curve only when the
 * selected interface is DALI, while ExtendedEquals compares the three flags. The sealed subclass
 * unsubscribes from events while the base Copy runs, resubscribes afterwards, then raises a change
 * notification.
 */
using System;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using System.Collections.Generic;

namespace FeatureInterfaceSelection
{
	public sealed class InterfaceSelectionViewModel : InterfaceSelectionViewModelData
	{
		#region Constructors

		public InterfaceSelectionViewModel(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
			: base(featureId, readableName, featureVersion, featureIdExtension)
		{
			// Subscribing happens after the base constructor has already built the parameters and
			// set their defaults.
			this.SubscribeEvents();
		}

		#endregion
		#region Public Methods

		public override void Copy(FeatureGenerics.ViewModel.FeatureViewModel model)
		{
			// Events stay unsubscribed for the whole base Copy and are restored only after it
			// finishes.
			this.UnsubscribeEvents();

			base.Copy(model);

			this.SubscribeEvents();
			this.InvokeViewModelChanged(false);
		}

		#endregion
	}
	/// <summary>
	/// Feature Interface Selection View Model Data 
	/// </summary>
	public class InterfaceSelectionViewModelData : FeatureViewModel
	{
		#region Constructors
		public InterfaceSelectionViewModelData(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
			: base(featureId, readableName, featureVersion, featureIdExtension)
		{
			// HasEnabled is forced false, and EqualsViewModelFromDevice compares this flag between
			// the two models.
			base.HasEnabled = false;

			// The dictionary must exist before SetDefaultValues, because the parameter properties
			// cast entries looked up in it.
			this.InitializeParameterDictionary();
			this.SetDefaultValues();
			this.ValidateModelDelegate = InterfaceSelectionValidator.ValidateViewModel;
			this.CorrectModelDelegate = InterfaceSelectionValidator.Validate;
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="model"></param>
		private InterfaceSelectionViewModelData(InterfaceSelectionViewModelData model)
			: base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
		{
			// A fresh dictionary gives the properties entries to look up, and SetDefaultValues is
			// skipped, so the flags come only from the source.
			this.InitializeParameterDictionary();

			this.HasAmpDim = model.HasAmpDim;
			this.Has1To10V = model.Has1To10V;
			this.HasLineSwitch = model.HasLineSwitch;
			base.Copy(model);

			this.ValidateModelDelegate = InterfaceSelectionValidator.ValidateViewModel;
			this.CorrectModelDelegate = InterfaceSelectionValidator.Validate;
		}

		#endregion

		#region Parameter Properties

		public Parameter<int> SelectedInterface
		{
			// The dictionary indexer throws if the key is missing, and the cast throws if the
			// entry is not a Parameter<int>.
			get { return (Parameter<int>)this.Parameters[InterfaceSelectionViewModelData.InterfaceSelectionParameters.SelectedInterface]; }
		}

		public Parameter<int> SelectedDimmingCurve
		{
			get { return (Parameter<int>)this.Parameters[InterfaceSelectionViewModelData.InterfaceSelectionParameters.SelectedDimmingCurve]; }
		}

		#endregion

		/// <summary>
		/// These flags live outside the parameter dictionary, so Copy, the copy constructor and
		/// ExtendedEquals handle them one by one.
		/// </summary>
		public bool HasAmpDim { get; set; }
		public bool Has1To10V { get; set; }
		public bool HasLineSwitch { get; set; }
		#region Clone

		public override object Clone()
		{
			// Cloning goes through the private copy constructor, which copies the flags and then
			// calls base.Copy.
			return new InterfaceSelectionViewModelData(this);
		}

		#endregion
		#region Public Methods

		public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
		{
			// A null model or one of another type makes the result false.
			var model = other as InterfaceSelectionViewModelData;

			if (model == null)
			{
				return false;
			}

			bool isEqual = true;

			// HasEnabled and FeatureVersion are compared regardless of the two flags passed in.
			isEqual = isEqual && this.HasEnabled == model.HasEnabled;
			isEqual = isEqual && this.FeatureVersion == model.FeatureVersion;

			if (compareEnable)
			{
				isEqual = isEqual && this.FeatureEnabled == model.FeatureEnabled;
			}

			if (compareConfiguration)
			{
				isEqual = isEqual && this.SelectedInterface.Equals(model.SelectedInterface);

				// The check uses this model's interface only; for example, two models on a
				// non-DALI interface with curves 0 and 1 still count as equal.
				if (this.SelectedInterface.Value == (int)InterfacesBrividex.DALI) //Only compare dim curve if interface selection is set to DALI Dim
				{
					isEqual = isEqual && this.SelectedDimmingCurve.Equals(model.SelectedDimmingCurve);
				}
			}

			return isEqual;
		}

		public override void Copy(FeatureViewModel model)
		{
			var castedModel = model as InterfaceSelectionViewModelData;

			if (castedModel == null)
			{
				// Any model that is not this type is rejected rather than partly copied.
				throw new ArgumentException(string.Format(FeatureGenerics.FeatureGenericStrings.Validator_ViewModelTypeIncorrect, model.ReadableName));
			}

			// The flags are copied before base.Copy, and the change notification follows both.
			this.HasAmpDim = castedModel.HasAmpDim;
			this.Has1To10V = castedModel.Has1To10V;
			this.HasLineSwitch = castedModel.HasLineSwitch;
			base.Copy(castedModel);
						

			this.InvokeViewModelChanged(false);
		}

		#region Extended Equals

		/// <summary>
		/// Allows derived classes to extend the base class' equality operation
		/// </summary>
		/// <param name="other">An object to compare with this object or helpParameter if this class has no extended equals</param>
		/// <returns>true if the current object is equal to the other parameter; otherwise, false</returns>
		public override bool ExtendedEquals(FeatureViewModel other)
		{
			var model = other as InterfaceSelectionViewModelData;

			if (model == null)
			{
				return false;
			}

			// Each flag mismatch returns false at once; the last flag's comparison gives the
			// result.
			if (this.HasAmpDim != model.HasAmpDim)
			{
				return false;
			}

			if (this.HasLineSwitch != model.HasLineSwitch)
			{
				return false;
			}

			return this.Has1To10V == model.Has1To10V;

		}

		#endregion

		#endregion
		#region Parameter Implementation

		public sealed override void InitializeParameterDictionary()
		{
			// The whole dictionary is replaced, keyed by the names in
			// InterfaceSelectionParameters.
			base.Parameters = new Dictionary<string, Parameter>()
			{
				{
					InterfaceSelectionViewModelData.InterfaceSelectionParameters.SelectedDimmingCurve,
					new Parameter<int>(InterfaceSelectionParameters.SelectedDimmingCurve, Strings.Parameter_DaliDimmingCurve)
				},
				{
					InterfaceSelectionViewModelData.InterfaceSelectionParameters.SelectedInterface,
					new Parameter<int>(InterfaceSelectionViewModelData.InterfaceSelectionParameters.SelectedInterface, Strings.Parameter_Interface)
				}
			};
		}

		private void SetDefaultValues()
		{
			this.SelectedInterface.Min = 0;
			// The interface parameter allows 0 to 10, and the curve parameter below allows 0 to 1.
			this.SelectedInterface.Max = 10;
			this.SelectedInterface.Value = 0;

			this.SelectedDimmingCurve.Min = 0;
			this.SelectedDimmingCurve.Max = 1;
			this.SelectedDimmingCurve.Value = 0;

			this.HasAmpDim = false;
			this.Has1To10V = false;
			this.HasLineSwitch = false;
		}

		#region Parameters

		/// <summary>
		/// These names serve both as dictionary keys and as parameter names, so a property and its
		/// dictionary entry must use the same string.
		/// </summary>
		public static class InterfaceSelectionParameters
		{
			public static string SelectedInterface
			{
				get { return "SelectedInterface"; }
			}

			public static string SelectedDimmingCurve
			{
				get { return "SelectedDimmingCurve"; }
			}
		}

		#endregion
		#endregion
	}

}
