/*
 * Holds the values and the visibility of each input for a date filter parameter. Setting Mode
 * decides which inputs show: a single date, two dates, a never-expires option alongside the date,
 * or a day count paired with either an info line or a relative-mode choice. The values ParamValue,
 * ParamValue2, DayCount, NeverExpire and SelectedRelativeModeIndex are plain notifying properties
 * that keep their contents when the mode changes. All visibility fields start Collapsed, so no
 * input shows until Mode has been assigned at least once.
 */
using System;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ADFastReporter.FilterValueControls;

public class DateActionParamViewModel : ObservableObject
    {
        /// <summary>
        /// Chooses which inputs the Mode setter makes visible; the two day-count modes hide the
        /// date value and show a day count instead.
        /// </summary>
        public enum DateParamMode
        {
            DateNeverExpiresCB,
            Date,
            DateBetween,
            DayCount,
            DayCountRelative
        }

        /// <summary>
        /// Starts as the first enum member, but the visibility fields below are not derived from it
        /// until Mode is set.
        /// </summary>
        private DateParamMode _mode;
        private string _infoText;
        private int _selectedRelativeModeIndex;
        /// <summary>
        /// Both dates start as today's date at midnight, taken when the view model is created.
        /// </summary>
        private DateTime _paramValue = DateTime.Today;
        private DateTime _paramValue2 = DateTime.Today;
        private int _DayCount;
        private Visibility _showDayCount = Visibility.Collapsed;
        private Visibility _showDayCountRelative = Visibility.Collapsed;
        private Visibility _showDayCountInfo = Visibility.Collapsed;
        private Visibility _showParamValue2 = Visibility.Collapsed;
        private Visibility _showParamValue = Visibility.Collapsed;
        private Visibility _showNeverExpire = Visibility.Collapsed;
        private bool _neverExpire;

        public DateParamMode Mode
        {
            get => _mode;
            // Every assignment, even of the same mode, first collapses all optional inputs and
            // shows ParamValue, then the switch turns on only what the new mode needs. For
            // example, DayCount ends with ParamValue collapsed and ShowDayCount and
            // ShowDayCountInfo visible. _mode is stored directly, so only the Show properties
            // raise change notifications.
            set
            {
                _mode = value;
                ShowParamValue2 = Visibility.Collapsed;
                ShowNeverExpire = Visibility.Collapsed;
                ShowDayCount = Visibility.Collapsed;
                ShowDayCountRelative = Visibility.Collapsed;
                ShowDayCountInfo = Visibility.Collapsed;
                ShowParamValue = Visibility.Visible;

                switch (_mode)
                {
                    case DateParamMode.DateNeverExpiresCB:
                        ShowNeverExpire = Visibility.Visible;
                        break;
                    // Date needs only the single date value that the reset above already made
                    // visible.
                    case DateParamMode.Date:
                        break;
                    case DateParamMode.DateBetween:
                        ShowParamValue2 = Visibility.Visible;
                        break;
                    case DateParamMode.DayCount:
                        ShowParamValue = Visibility.Collapsed;
                        ShowDayCount = Visibility.Visible;
                        ShowDayCountInfo = Visibility.Visible;
                        break;
                    case DateParamMode.DayCountRelative:
                        ShowParamValue = Visibility.Collapsed;
                        ShowDayCount = Visibility.Visible;
                        ShowDayCountRelative = Visibility.Visible;
                        break;
                }
            }
        }

        public string InfoText
        {
            get => _infoText;
            set => SetProperty(ref _infoText, value);
        }

        /// <summary>
        /// Computed on each read from InfoText: Collapsed for null or empty text, Visible
        /// otherwise.
        /// </summary>
        public Visibility HaveInfoText
        {
            get
            {
                if (string.IsNullOrEmpty(InfoText))
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        public int SelectedRelativeModeIndex
        {
            get => _selectedRelativeModeIndex;
            set => SetProperty(ref _selectedRelativeModeIndex, value);
        }

        public DateTime ParamValue
        {
            get => _paramValue;
            set => SetProperty(ref _paramValue, value);
        }

        public DateTime ParamValue2
        {
            get => _paramValue2;
            set => SetProperty(ref _paramValue2, value);
        }

        /// <summary>
        /// Defaults to 0; the value is kept when the mode changes to one that does not show it.
        /// </summary>
        public int DayCount
        {
            get => _DayCount;
            set => SetProperty(ref _DayCount, value);
        }

        public Visibility ShowDayCount
        {
            get => _showDayCount;
            set => SetProperty(ref _showDayCount, value);
        }

        public Visibility ShowDayCountRelative
        {
            get => _showDayCountRelative;
            set => SetProperty(ref _showDayCountRelative, value);
        }

        public Visibility ShowDayCountInfo
        {
            get => _showDayCountInfo;
            set => SetProperty(ref _showDayCountInfo, value);
        }

        public Visibility ShowParamValue2
        {
            get => _showParamValue2;
            set => SetProperty(ref _showParamValue2, value);
        }

        public Visibility ShowParamValue
        {
            get => _showParamValue;
            set => SetProperty(ref _showParamValue, value);
        }

        public Visibility ShowNeverExpire
        {
            get => _showNeverExpire;
            set => SetProperty(ref _showNeverExpire, value);
        }

        /// <summary>
        /// The Mode setter does not touch this flag, so it keeps its value after switching away
        /// from DateNeverExpiresCB.
        /// </summary>
        public bool NeverExpire
        {
            get => _neverExpire;
            set => SetProperty(ref _neverExpire, value);
        }
    }
