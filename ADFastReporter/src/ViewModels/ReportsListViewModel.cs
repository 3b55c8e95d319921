/*
 * Backs the reports list: it builds a fixed list of eight report categories, each pointing back to
 * this view model, and selects the first one on construction. Each category creates its
 * ReportCategoryViewModel from the app's service provider only when that property is first read,
 * configures it, and picks an initial report form. It then relays that view model's
 * report-generated, new-form and pro-only notices up to this view model, so listeners subscribe
 * here rather than on each category.
 */
using ADFastReporter.Database;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ADFastReporter.ViewModels
{
    public class ReportTypeArgs : EventArgs
    {
        public ReportTypes NewReportType { get; set; }
    }

    internal partial class ReportsListViewModel : ViewModelBaseWithId
    {
        public override int ViewModelId => _viewModelId;
        private int _viewModelId = 2;
        private readonly SQLiteDbContext _db;
        private readonly ILogger<ReportsListViewModel> _log;

        private string _statussText;

        public string StatussText
        {
            get { return _statussText; }
            set { SetProperty(ref _statussText, value); }
        }

       

        private DataTable _results;

        /// <summary>
        /// SetProperty raises a change notification only when the new table differs from the
        /// current one.
        /// </summary>
        public DataTable Results
        {
            get { return _results; }
            set { SetProperty(ref _results, value); }
        }

        
       

        private System.Collections.ObjectModel.ObservableCollection<BaseReportField> _allFields;

        public System.Collections.ObjectModel.ObservableCollection<BaseReportField> AllFields
        {
            get { return _allFields; }
            set { SetProperty(ref _allFields, value); }
        }

        [ObservableProperty]
        private ReportCategoryViewModel activeReportTypeVM;

        [ObservableProperty]
        private List<ReportCategory> reportCategories;

        [ObservableProperty]
        private ReportCategory selectedCategory;



  

        /// <summary>
        /// Raised from a category's handler when its ReportCategoryViewModel generates a report;
        /// the original sender is passed on, not this view model.
        /// </summary>
        public event EventHandler<ReportGeneratedEventArgs> OnReportGenerated;
        public event EventHandler<NewReportFormEventArgs> OnAddNewReportForm;

        public ReportsListViewModel(ILogger<ReportsListViewModel> logger, SQLiteDbContext dBContext)
        {
            _log = logger;
            _db = dBContext;
            
            // Assigns the generated backing field directly, so no change notification is raised
            // for ReportCategories during construction; the SelectedCategory setter below does
            // notify, and starts the view on Users at index 0.
            reportCategories = initReportCategories();
            SelectedCategory = reportCategories[0];
        }

        /// <summary>
        /// Every entry gets ReportListVM = this so its handlers can forward to this instance's
        /// events; list order is display order.
        /// </summary>
        private List<ReportCategory> initReportCategories()
        {
            return new List<ReportCategory>()
            {
                new ReportCategory() { Name = "Users", SmallIcon = "Images/USERS_TYPE_ID.png",  ActiveReportType = ReportTypes.USERS_TYPE_ID, ReportListVM = this },
                new ReportCategory() { Name = "Computers", SmallIcon = "Images/PC_TYPE_ID.png",  ActiveReportType = ReportTypes.PC_TYPE_ID, ReportListVM = this},
                new ReportCategory() { Name = "Groups", SmallIcon = "Images/GROUPS_TYPE_ID.png",  ActiveReportType = ReportTypes.GROUPS_TYPE_ID, ReportListVM = this},
                new ReportCategory() { Name = "Exchange", SmallIcon = "Images/EX_TYPE_ID.png",  ActiveReportType = ReportTypes.EX_TYPE_ID, ReportListVM = this},
                new ReportCategory() { Name = "Contacts", SmallIcon = "Images/CONTACTS_TYPE_ID.png",  ActiveReportType = ReportTypes.CONTACTS_TYPE_ID, ReportListVM = this},
                new ReportCategory() { Name = "Printers", SmallIcon = "Images/PRINTERS_TYPE_ID.png", ActiveReportType = ReportTypes.PRINTERS_TYPE_ID, ReportListVM = this},
                new ReportCategory() { Name = "Group Policy Objects", SmallIcon = "Images/GPO_TYPE_ID.png",  ActiveReportType = ReportTypes.GPO_TYPE_ID, ReportListVM = this},
                new ReportCategory() { Name = "Organizational Units", SmallIcon = "Images/OU_TYPE_ID.png",  ActiveReportType = ReportTypes.OU_TYPE_ID, ReportListVM = this}
               
            };
        }

        

        /// <summary>
        /// One entry in the category list; its view model is built on first access and then kept in
        /// reportCategoryVM for the life of the entry.
        /// </summary>
        public class ReportCategory : ObservableObject
        {
            public string Name { get; set; }
            public string SmallIcon { get; set; }
            public ReportTypes ActiveReportType { get; set; } = ReportTypes.USERS_TYPE_ID;

            public ReportsListViewModel ReportListVM { get; set; }

            private ReportCategoryViewModel? reportCategoryVM;

            public ReportCategoryViewModel ReportCategoryVM { 
                get {
                    // Only the first read runs this setup, so the handlers are attached once per
                    // category; later reads return the stored instance.
                    if(reportCategoryVM == null)
                    {
                        reportCategoryVM = App.ServiceProvider.GetRequiredService<ReportCategoryViewModel>();
                        reportCategoryVM.ProVersionOnly += ReportCategoryVM_ProVersionOnly;
                        reportCategoryVM.ReportType = ActiveReportType;
                        reportCategoryVM.HideClosetBtn = true;
                        reportCategoryVM.OnReportGenerated += ReportCategoryVM_OnReportGenerated;
                        reportCategoryVM.OnAddNewReportForm += ReportCategoryVM_OnAddNewReportForm;
                        // Chooses the starting form: if the first subgroup has any forms, its
                        // first form is used; with 0 forms there, the first form of the subgroup
                        // at index 1 is selected instead.
                        var firstReportSubFormGroup = reportCategoryVM.ReportFormSubGroups.First();

                        if(firstReportSubFormGroup != null && firstReportSubFormGroup.ReportForms.Count > 0)
                        {
                            reportCategoryVM.SelectedReportForm = reportCategoryVM.ReportFormSubGroups.First().GetFirstReportForm();
                        }
                        else
                        {
                            reportCategoryVM.SelectedReportForm = reportCategoryVM.ReportFormSubGroups[1].GetFirstReportForm();
                        } 
                        
                    }
                    return reportCategoryVM;
                } 
            }

            /// <summary>
            /// Relays the child's new-form event through the parent's event, keeping the child as
            /// sender.
            /// </summary>
            private void ReportCategoryVM_OnAddNewReportForm(object? sender, NewReportFormEventArgs e)
            {
               ReportListVM.OnAddNewReportForm.Invoke(sender, e);
            }

            /// <summary>
            /// Pro-only notices go to the parent's OnProVersionOnly method rather than to an event,
            /// and only the event args are passed.
            /// </summary>
            private void ReportCategoryVM_ProVersionOnly(object? sender, ProOnlyEventArgs e)
            {
                ReportListVM.OnProVersionOnly(e);
            }

            private void ReportCategoryVM_OnReportGenerated(object? sender, ReportGeneratedEventArgs e)
            {
                ReportListVM.OnReportGenerated.Invoke(sender, e);
            }
        }



}

    
}
