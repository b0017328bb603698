using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using Lantedor.Collections;
using Lantedor.Platform.Common;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Privileges;
using Lantedor.Synergis.Windows.Data.FeatureManager;

namespace Lantedor.Platform.Windows.Controls.FeatureAvailability
{
	/// <summary>
	/// Class managing the list of features
	/// </summary>
	public class FeatureManagementPresenter : DependencyObject
	{
		private readonly SortableObservableCollection<Feature> m_featureList = new SortableObservableCollection<Feature>();

		/// <summary>
		/// Feature class
		/// </summary>
		public class Feature : DependencyObject
		{
			/// <summary>
			/// The description of the feature
			/// </summary>
			public static readonly DependencyProperty DescriptionProperty =
				DependencyProperty.Register("Description", typeof(string), typeof(Feature));

			/// <summary>
			/// the feature guid
			/// </summary>
			public static readonly DependencyProperty FeatureGuidProperty =
				DependencyProperty.Register("FeatureGuid", typeof(Guid), typeof(Feature));

			/// <summary>
			/// The image of the feature
			/// </summary>
			public static readonly DependencyProperty ImageProperty =
				DependencyProperty.Register("Image", typeof(string), typeof(Feature));

			/// <summary>
			/// If the feature is checked in the privilege item or not
			/// </summary>
			public static readonly DependencyProperty IsCheckedProperty =
				DependencyProperty.Register("IsChecked", typeof(bool), typeof(Feature),
					new UIPropertyMetadata(true));

			/// <summary>
			/// The name of the feature
			/// </summary>
			public static readonly DependencyProperty NameProperty =
				DependencyProperty.Register("Name", typeof(string), typeof(Feature));

			private readonly ObservableCollection<Feature> m_children = new ObservableCollection<Feature>();

			/// <summary>
			/// Default Constructor
			/// </summary>
			public Feature()
			{
				Children = new ReadOnlyObservableCollection<Feature>(m_children);
			}

			/// <summary>
			/// Constructor
			/// </summary>
			public Feature(string name, string description, string image, Guid featureGuid) : this()
			{
				Name = name;
				Image = image;
				FeatureGuid = featureGuid;
				Description = description;
				// IsChecked mirrors the availability manager's current state for this guid;
				// nothing is written back to the manager here.
				IsChecked = FeatureAvailabilityManager.Instance.IsAvailable(featureGuid);
			}

			/// <summary>
			/// Constructor
			/// </summary>
			public Feature(string name, string description, string image, Guid featureGuid, bool isChecked) : this()
			{
				Name = name;
				Image = image;
				FeatureGuid = featureGuid;
				IsChecked = isChecked;
				Description = description;
				// Unlike the other constructor, this one writes the given value into the
				// availability manager, so merely building a feature with it changes availability.
				FeatureAvailabilityManager.Instance.ChangeAvailability(FeatureGuid, isChecked);
			}

			/// <summary>
			/// The list of children the feature contains
			/// </summary>
			public ReadOnlyObservableCollection<Feature> Children { get; }

			/// <summary>
			/// The description of the feature
			/// </summary>
			public string Description
			{
				get { return (string)GetValue(DescriptionProperty); }
				set { SetValue(DescriptionProperty, value); }
			}

			/// <summary>
			/// The feature Guid
			/// </summary>
			public Guid FeatureGuid
			{
				get { return (Guid)GetValue(FeatureGuidProperty); }
				set { SetValue(FeatureGuidProperty, value); }
			}

			/// <summary>
			/// The image of the feature
			/// </summary>
			public string Image
			{
				get { return (string)GetValue(ImageProperty); }
				set { SetValue(ImageProperty, value); }
			}

			/// <summary>
			/// If the feature is checked in the privilege item
			/// </summary>
			public bool IsChecked
			{
				get { return (bool)GetValue(IsCheckedProperty); }
				set { SetValue(IsCheckedProperty, value); }
			}

			/// <summary>
			/// The name of the feature
			/// </summary>
			public string Name
			{
				get { return (string)GetValue(NameProperty); }
				set { SetValue(NameProperty, value); }
			}

			/// <summary>
			/// Method used to add a child to the list of children
			/// </summary>
			/// <param name="feature">The feature to add</param>
			public void AddChildren(Feature feature)
			{
				m_children.Add(feature);
			}
		}

		/// <summary>
		/// The list of features present in the privilege item
		/// </summary>
		public ReadOnlyObservableCollection<Feature> FeatureList { get; }

		/// <summary>
		/// Whether to load hidden features that are currently not displayed
		/// </summary>
		public bool LoadHiddenFeatures { get; set; }

		/// <summary>
		/// Default Constructor
		/// </summary>
		public FeatureManagementPresenter()
		{
			FeatureList = new ReadOnlyObservableCollection<Feature>(m_featureList);
		}

		/// <summary>
		/// Load the list of features in the privilege item
		/// </summary>
		/// <param name="shouldInitializeToDefault">Whether task should initialize the list to default or not</param>
		public void LoadFeatures(bool shouldInitializeToDefault)
		{
			// Defaults are applied only when both the caller asks for them and the availability
			// check on this fixed guid passes; otherwise features reflect current availability.
			GetFeatures(shouldInitializeToDefault && FeatureAvailabilityManager.Instance.IsAvailable("10402F15-FA8C-4274-B81E-515B393A04FE"));

			// The hidden features are added only when not resetting to defaults, and they always
			// take their checked state from the manager.
			if (!shouldInitializeToDefault && LoadHiddenFeatures)
			{
				m_featureList.Add(new Feature("AdvanceSearch",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage503),
					new Guid("CCAE7CF2-F837-4CDD-85E9-4DE1EF55FCA9")));

				m_featureList.Add(new Feature("NetworkInterfaceConfiguration",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage353),
					new Guid("9DE81582-7A8F-4C4F-AF7A-9D44B947C502")));

				m_featureList.Add(new Feature("ViewApplications",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage20),
					new Guid("5CBCA5EB-5E4F-4C04-A5DD-B459CFB50F7B")));

				m_featureList.Add(new Feature("ViewRoles",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage513),
					new Guid("7F81A431-EEA7-4392-BBD7-1601C2BBCD8B")));

				m_featureList.Add(new Feature("ViewSchedules",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage499),
					new Guid("22FF6D50-71BF-4E32-8961-904AAB1A02AF")));

				m_featureList.Add(new Feature("ViewNetworks",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage353),
					new Guid("923DE1DD-E5EF-4396-9F03-9B7E7ED55352")));

				m_featureList.Add(new Feature("ViewLicenseInformations",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage302),
					new Guid("8501AB32-4592-4170-9E93-465C90955DF8")));

				m_featureList.Add(new Feature("VideoAnalytics",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage503),
					new Guid("8F3D8354-C176-4E10-95CC-6A473C860875")));

				m_featureList.Add(new Feature("CameraBlocking",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage63),
					new Guid("B9D54698-EF67-42E4-BBAB-16A4409DE9E4")));

				m_featureList.Add(new Feature("ArchivingEvents",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage508),
					new Guid("80446DDB-1A73-4A36-B272-5B48691981D7")));

				m_featureList.Add(new Feature("PlaybackSourceSelection",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage392),
					new Guid("DA59FB01-D840-4505-9290-4984B137821C")));

				m_featureList.Add(new Feature("TemporaryCardholderAccess",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage69),
					new Guid("335094A7-7F14-464F-9216-64A20E434042")));

				m_featureList.Add(new Feature("AudioAnalytics",
					"",
					ImageProvider.GetImageUriString(Images.SmallImage.SmallImage503),
					new Guid("580A1918-559D-4BC6-A800-3F0766F88542")));
			}

			// Sorting by name runs after all additions so hidden and attribute-driven features end
			// up in one alphabetical order.
			m_featureList.Sort(f => f.Name, ListSortDirection.Ascending);
		}

		/// <summary>
		/// Change the availability of a feature(Set to checked, unchecked) in the privilege item
		/// </summary>
		/// <param name="featureGuid">the feature guid</param>
		/// <param name="isAvailable">The availability of the feature</param>
		public void ChangeAvailability(Guid featureGuid, bool isAvailable)
		{
			// Only top-level features are scanned, so cascading reaches one level of children and
			// never grandchildren.
			foreach (var feature in m_featureList)
			{
				//Need to uncheck Children when Feature is uncheck manually
				if (!isAvailable && feature.FeatureGuid == featureGuid && feature.Children.Count > 0)
				{
					foreach (var child in feature.Children)
					{
						FeatureAvailabilityManager.Instance.ChangeAvailability(child.FeatureGuid, false);
						child.IsChecked = false;
					}
				}

				//Need to check Feature and the child when the child is checked manually
				if (isAvailable && feature.Children.Count > 0)
				{
					//Check childe
					foreach (var child in feature.Children)
					{
						// Children are checked only when the feature itself is the one being
						// checked and is already marked checked.
						if (feature.IsChecked && feature.FeatureGuid == featureGuid) //Feature selected
						{
							FeatureAvailabilityManager.Instance.ChangeAvailability(child.FeatureGuid, true);
							child.IsChecked = true;
						}
					}

					//check Feature
					foreach (var child in feature.Children)
					{
						// Checking a child forces its parent on, so a checked child never sits
						// under an unchecked parent.
						if (child.FeatureGuid == featureGuid) //Child selected
						{
							FeatureAvailabilityManager.Instance.ChangeAvailability(feature.FeatureGuid, true);
							feature.IsChecked = true;
						}
					}
				}
			}
			// The requested change is applied last, after any cascade, so the target guid always
			// ends with the requested value.
			FeatureAvailabilityManager.Instance.ChangeAvailability(featureGuid, isAvailable);
		}

		private bool IsFeatureFlagFiltered(string featureGuidString)
		{
			// This one guid is shown only when the workstation-based access rights flag is on;
			// every other guid passes the filter.
			if (featureGuidString == "76D96D56-E691-4484-9C03-FEBD327E2E7D")
			{
				return PlatformFeatureFlags.AccessRightsFlags.Instance.WorkstationBasedAccessRightsEnabled;
			}

			return true;
		}

		private void GetFeatures(bool isApplianceDefault)
		{
			// The list is rebuilt from scratch on every load, so repeated calls do not duplicate
			// entries.
			m_featureList.Clear();
			var featuresAdded = new List<Guid>();
			// Every public field of FeaturesGuid is treated as a feature guid; its value's string
			// form must parse as a Guid or construction throws.
			var featureGuidList = typeof(FeaturesGuid).GetFields();

			foreach (var field in featureGuidList) //Iterating through the list of privileges item features
			{
				var featureGuid = field.GetValue(null).ToString();
				if (IsFeatureFlagFiltered(featureGuid))
				{
					var fGuid = new Guid(featureGuid);

					var attributeListParent = field.GetCustomAttributes(typeof(FeatureAttributes), false) as FeatureAttributes[];

					// Fields with no FeatureAttributes, or more than one, are skipped entirely.
					if (attributeListParent != null && attributeListParent.Length == 1)
					{
						var attribute = attributeListParent[0];
						var featureParent = GenerateFeature(isApplianceDefault, attribute, fGuid);

						// Children are found by scanning all fields again for values listed in the
						// parent's Children, making this quadratic in the number of fields.
						foreach (var childrenGuid in featureGuidList) //Iterating to search for child
						{
							if (attribute.Children.Contains(childrenGuid.GetValue(null).ToString()))
							{
								var attributeList = childrenGuid.GetCustomAttributes(typeof(FeatureAttributes), false) as FeatureAttributes[];
								if (attributeList != null && attributeList.Length == 1)
								{
									var childrenAttributes = attributeList[0];
									var childFeatureGuid = childrenGuid.GetValue(null).ToString();
									var childGuid = new Guid(childFeatureGuid);
									// The child is generated before its licence check, so with
									// defaults on its availability is written to the manager even
									// if it is later dropped.
									var featureChild = GenerateFeature(isApplianceDefault, childrenAttributes, childGuid);

									if (string.IsNullOrEmpty(childrenAttributes.LicenseCheck) || FeatureAvailabilityManager.Instance.IsAvailable(childrenAttributes.LicenseCheck))
									{
										featureParent.AddChildren(featureChild);

										// This tests the parent guid, not the child guid, so once
										// the parent is recorded, later children are no longer
										// recorded as added.
										if (!featuresAdded.Contains(fGuid))
										{
											// Recording the child guid stops it from also
											// appearing at the top level when its own field is
											// reached later in the scan.
											featuresAdded.Add(featureChild.FeatureGuid);
										}
									}
								}
							}
						}

						// A parent failing its licence check is dropped along with the children
						// already attached to it.
						if (string.IsNullOrEmpty(attribute.LicenseCheck) || FeatureAvailabilityManager.Instance.IsAvailable(attribute.LicenseCheck))
						{
							// A guid already recorded, either as an earlier child or an earlier
							// top-level entry, is not listed again.
							if (!featuresAdded.Contains(fGuid))
							{
								m_featureList.Add(featureParent);
								featuresAdded.Add(fGuid);
							}
						}
					}
				}
			}
		}

		private Feature GenerateFeature(bool isApplianceDefault, FeatureAttributes attribute, Guid featureGuid)
		{
			var image = ImageProvider.GetImageUriString(attribute.Image);
			// With defaults on, the attribute's appliance initial value is used and pushed to the
			// manager; otherwise the manager's current state is read.
			var feature = isApplianceDefault
				? new Feature(TLanguage.GetString(attribute.Name), TLanguage.GetString(attribute.Description),
					image, featureGuid, attribute.ApplianceInitialValue)
				: new Feature(TLanguage.GetString(attribute.Name), TLanguage.GetString(attribute.Description), image, featureGuid);
			return feature;
		}
	}
}
