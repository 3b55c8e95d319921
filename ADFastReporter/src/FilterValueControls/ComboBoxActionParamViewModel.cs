/*
 * Supplies the option list and the selected key for a combo-box filter parameter, choosing the
 * list from the current mode. Changing Mode fills either the int-keyed ValueList or, for SysFlags
 * only, the long-keyed ValueListLong, selects that list's first key and sets HideLongList to mark
 * which list is in use. Every list comes from a FieldUtils helper except the fixed TRUE/FALSE pair
 * for Bool.
 */
using System.Collections.Generic;
using System.Linq;
using ADFastReporter.Core;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ADFastReporter.FilterValueControls
{
    public partial class ComboBoxActionParamViewModel : ObservableObject
    {
        public enum ComboBoxMode
        {
            Bool,
            GroupType,
            GroupScope,
            AccType,
            GPOState,
            SysFlags,
            DialIn,
            ExchObjectType
        }

        /// <summary>
        /// Selected key in the int list; the long key and list below are used only in SysFlags
        /// mode.
        /// </summary>
        [ObservableProperty] private int paramKey;
        [ObservableProperty] private long paramKeyLong;
        [ObservableProperty] private Dictionary<int, string> valueList = new();
        [ObservableProperty] private Dictionary<long, string> valueListLong = new();
        [ObservableProperty] private ComboBoxMode? mode;
        /// <summary>
        /// True for every mode except SysFlags, and reset to true on each mode change.
        /// </summary>
        [ObservableProperty] private bool hideLongList = true;

        /// <summary>
        /// Generated hook that runs after Mode changes to a different value. HideLongList is reset
        /// first so that leaving SysFlags hides the long list again. A null mode matches no case
        /// and leaves both lists and keys as they were. Keys.First() throws
        /// InvalidOperationException if a helper returns an empty dictionary.
        /// </summary>
        partial void OnModeChanged(ComboBoxMode? value)
        {
            HideLongList = true;
            switch (value)
            {
                case ComboBoxMode.Bool:
                    // In Bool mode the key 1 stands for TRUE and 0 for FALSE.
                    ValueList = new Dictionary<int, string> { { 1, "TRUE" }, { 0, "FALSE" } };
                    ParamKey = ValueList.Keys.First();
                    break;
                case ComboBoxMode.GroupScope:
                    ValueList = FieldUtils.GetGroupScopesForFilterValueControls();
                    ParamKey = ValueList.Keys.First();
                    break;
                case ComboBoxMode.GroupType:
                    ValueList = FieldUtils.GetGroupTypesForFilterValueControls();
                    ParamKey = ValueList.Keys.First();
                    break;
                case ComboBoxMode.AccType:
                    ValueList = FieldUtils.GetSamAccTypesForFilterValueControls();
                    ParamKey = ValueList.Keys.First();
                    break;
                case ComboBoxMode.GPOState:
                    ValueList = FieldUtils.GetGPOStates();
                    ParamKey = ValueList.Keys.First();
                    break;
                case ComboBoxMode.SysFlags:
                    // SysFlags keys need the long range, so this mode fills the long dictionary
                    // and leaves the int list untouched.
                    ValueListLong = FieldUtils.GetSysFlags();
                    ParamKeyLong = ValueListLong.Keys.First();
                    HideLongList = false;
                    break;
                case ComboBoxMode.DialIn:
                    ValueList = FieldUtils.GetDialInStates();
                    ParamKey = ValueList.Keys.First();
                    break;
                case ComboBoxMode.ExchObjectType:
                    ValueList = FieldUtils.GetExchangeObjectTypes();
                    ParamKey = ValueList.Keys.First();
                    break;
            }
        }
    }
}
