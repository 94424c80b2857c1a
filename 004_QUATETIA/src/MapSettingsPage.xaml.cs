/*
 * Builds a settings page that ties a traffic switch and a map-type picker to both the given map
 * and MapsSettings.Current; each control is loaded from the saved settings first, then its handler
 * writes every change to the settings and the map together.
 */
using System;
using QUATETIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;
using Map = Xamarin.Forms.GoogleMaps.Map;

namespace QUATETIA {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MapSettingsPage {

		public MapSettingsPage(Map map) {
			InitializeComponent();

			_switchTrafficEnabled.IsToggled = MapsSettings.Current.IsTrafficEnabled;
			// The chained assignment stores the new value and applies it to the map in one step.
			_switchTrafficEnabled.Toggled += (sender, e) => map.IsTrafficEnabled = MapsSettings.Current.IsTrafficEnabled = e.Value;

			foreach (MapType mapType in Enum.GetValues(typeof(MapType))) {

				if (mapType == MapType.None) continue;

				switch (mapType) {
					case MapType.Street:
						pickerMapType.Items.Add(i18n.AppResources.Street);
						break;
					case MapType.Satellite:
						pickerMapType.Items.Add(i18n.AppResources.Satellite);
						break;
					case MapType.Hybrid:
						pickerMapType.Items.Add(i18n.AppResources.Hybrid);
						break;
					case MapType.Terrain:
						pickerMapType.Items.Add(i18n.AppResources.Terrain);
						break;
				}
			}

			// Set before subscribing, so loading the saved index does not fire the handler; the
			// picker index doubles as the MapType value cast below.
			pickerMapType.SelectedIndex = MapsSettings.Current.MapType;
			pickerMapType.SelectedIndexChanged += (sender, e) => {
				MapsSettings.Current.MapType = pickerMapType.SelectedIndex;
				map.MapType = (MapType) pickerMapType.SelectedIndex;
			};
		}
	}
}
