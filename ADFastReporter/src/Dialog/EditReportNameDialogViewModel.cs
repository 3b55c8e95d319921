/*
 * Loads a report form by id, exposes its name and description for editing, and writes the edited
 * values back through the database context when Save is invoked.
 */
using ADFastReporter.Database;
using ADFastReporter.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;
using System.Linq;

namespace ADFastReporter.Dialog
{
    public partial class EditReportNameDialogViewModel : DialogViewModelBase
    {
        private readonly SQLiteDbContext _db;
        private ReportForm selectedReportForm;
        [ObservableProperty]
        private string newName = string.Empty;
        [ObservableProperty]
        private string newDescription = string.Empty;

        public EditReportNameDialogViewModel(
            SQLiteDbContext dBContext,
            ILogger<DialogViewModelBase> logger) : base(logger)
        {
            _db = dBContext;
        }

        public void Setup(int reportFormId)
        {
            // An unknown id leaves selectedReportForm null and both fields empty, and SaveData
            // then returns false.
            selectedReportForm = _db.ReportForms.FirstOrDefault(x => x.Id == reportFormId);
            if (selectedReportForm != null)
            {
                NewName = selectedReportForm.Name;
                NewDescription = selectedReportForm.Description;
            }
        }

        public override bool SaveData(object window)
        {
            if(selectedReportForm != null)
            {
                selectedReportForm.Name = NewName;
                selectedReportForm.Description = NewDescription;
                // If SaveChanges reports a count of zero, this returns false, so the Save command
                // keeps the window open.
                return _db.SaveChanges() > 0;
            }
            return false;
        }
    }
}
