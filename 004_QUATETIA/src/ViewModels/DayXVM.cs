/*
 * Presents one Day and its super stops to a view. Titles, descriptions and the photo come from the
 * day's info values in the current Language, and the map and distance for each length come from
 * the first route with that Length. Which of the three routes are shown is stored in Preferences
 * under fixed keys, so a choice made on one day carries over to every day and across restarts. The
 * setters refuse any change that would leave all three routes hidden.
 */
using QUATETIA.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace QUATETIA.ViewModels
{
    public class DayXVM : ViewModelBase
    {
        /// <summary>
        /// These fields start from the stored values and only serve as SetProperty targets; the
        /// getters read Preferences directly.
        /// </summary>
        bool _showLongRoute = Preferences.Get("ShowLongRouteKey", true);

        bool _showMediumRoute = Preferences.Get("ShowMediumRouteKey", true);

        bool _showShortRoute = Preferences.Get("ShowShortRouteKey", true);

        public bool ShowLongRoute
        {
            get { return Preferences.Get("ShowLongRouteKey", true); }
            set
            {
                /* show at least one route */
                if (!this.ShowShortRoute && !this.ShowMediumRoute)
                    return;

                // Preferences is written before SetProperty, so anything reacting to the change
                // and reading the getter already sees the new value.
                Preferences.Set("ShowLongRouteKey", value);
                this.SetProperty(ref _showLongRoute, value, nameof(ShowLongRoute));
            }
        }

        public bool ShowMediumRoute
        {
            get { return Preferences.Get("ShowMediumRouteKey", true); }
            set
            {
                /* show at least one route */
                if (!this.ShowShortRoute && !this.ShowLongRoute)
                    return;

                Preferences.Set("ShowMediumRouteKey", value);
                this.SetProperty(ref _showMediumRoute, value, nameof(ShowMediumRoute));
            }
        }

        public bool ShowShortRoute
        {
            get { return Preferences.Get("ShowShortRouteKey", true); }
            set
            {
                /* show at least one route */
                if (!this.ShowLongRoute && !this.ShowMediumRoute)
                    return;

                Preferences.Set("ShowShortRouteKey", value);
                this.SetProperty(ref _showShortRoute, value, nameof(ShowShortRoute));
            }
        }

        private List<SuperStop> _superStops;

        private Day? _day;

        public int DayNumber
        {
            get => this._day != null ? this._day.Number : 0;
        }

        public string? DayTitle
        {
            get => this._day?.GetInfoValueOrDefault<string>("Title", this.Language);
        }

        public string? DayDescription
        {
            get => this._day?.GetInfoValueOrDefault<string>("Description", this.Language);
        }

        public string? ShortRouteMap
        {
            // A day without a short route, or with null Routes, yields null here; the Distance
            // properties below give 0 in the same cases.
            get => this._day?.Routes?.Where(r => r.Length == Length.Short)?.FirstOrDefault()?.GetInfoValueOrDefault<string>("Map", this.Language);
        }

        public string? MediumRouteMap
        {
            get => this._day?.Routes?.Where(r => r.Length == Length.Medium)?.FirstOrDefault()?.GetInfoValueOrDefault<string>("Map", this.Language);
        }

        public string? LongRouteMap
        {
            get => this._day?.Routes?.Where(r => r.Length == Length.Long)?.FirstOrDefault()?.GetInfoValueOrDefault<string>("Map", this.Language);
        }

        public string? PlacesFormattedString
        {
            get
            {
                string str = "";
                // Places must not be null; an empty array gives "". Example: {"A","B","A"} gives
                // "A - B - A.".
                for (int i = 0; i < this._day.Places.Length; i++)
                {
                    str = str + this._day.Places[i] + (i == this._day.Places.Length - 1 ? "." : " - ");
                }

                return str;
            }
        }

        public double ShortRouteDistance
        {
            get => this._day?.Routes?.Where(r => r.Length == Length.Short)?.FirstOrDefault()?.Distance ?? 0;
        }

        public double MediumRouteDistance
        {
            get => this._day?.Routes?.Where(r => r.Length == Length.Medium)?.FirstOrDefault()?.Distance ?? 0;
        }

        public double LongRouteDistance
        {
            get => this._day?.Routes?.Where(r => r.Length == Length.Long)?.FirstOrDefault()?.Distance ?? 0;
        }

        public string? Photo
        {
            get => this._day?.GetInfoValueOrDefault<string>("Photo", this.Language);
        }

        public List<SuperStop> SuperStops
        {            get => this._superStops;            set => this.SetProperty(ref _superStops, value, nameof(SuperStops));        }

        public DayXVM(Day day, List<SuperStop> superStops)
        {
            // A null day or stop list throws ArgumentNullException; _day is assigned only here, so
            // it is never null afterwards.
            this._day = day ?? throw new ArgumentNullException();            this._superStops = superStops ?? throw new ArgumentNullException();
        }
    }
}
