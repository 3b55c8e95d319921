/*
 * Exposes view models as properties; each getter resolves its type from App.ServiceProvider at the
 * moment it is read, and nothing is cached here, so whether repeated reads give one shared object
 * or a new one follows from each type's registration lifetime in the container.
 */
using ADFastReporter.Dialog;
using Microsoft.Extensions.DependencyInjection;

namespace ADFastReporter.ViewModels
{
    public class ViewModelLocator
    {
        /// <summary>
        /// GetRequiredService throws InvalidOperationException when the type isn't registered, so a
        /// missing registration surfaces on the first read of its property rather than when the
        /// locator is created.
        /// </summary>
        public MainViewModel MainViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<MainViewModel>(); }
        }
        
        public ConnectionDialogViewModel ConnectionDialogViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<ConnectionDialogViewModel>(); }
        }
        
        public SettingsViewModel SettingsViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<SettingsViewModel>(); }
        }
        
        public YesNoQuestionDialogViewModel YesNoQuestionDialogViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<YesNoQuestionDialogViewModel>(); }
        }
        
        public CustomizeFieldsDialogViewModel CustomizeFieldsDialogViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<CustomizeFieldsDialogViewModel>(); }
        }
        
        public CustomizeEmailDialogViewModel CustomizeEmailDialogViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<CustomizeEmailDialogViewModel>(); }
        }
        
        public CredentialsDialogViewModel CredentialsDialogViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<CredentialsDialogViewModel>(); }
        }
        
        public RegisterLicenseDialogViewModel RegisterLicenseDialogViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<RegisterLicenseDialogViewModel>(); }
        }
        
        public UpdateDialogViewModel UpdateDialogViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<UpdateDialogViewModel>(); }
        }
            
        public NewFieldDialogViewModel NewFieldDialogViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<NewFieldDialogViewModel>(); }
        }

        /// <summary>
        /// Like the other getters, this never returns null: resolution either succeeds or throws.
        /// </summary>
        public TaskDialogViewModel TaskDialogViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<TaskDialogViewModel>(); }
        }
        
        public SelectContainerDialogViewModel SelectContainerDialogViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<SelectContainerDialogViewModel>(); }
        }
        
        public ADObjectSelectDialogViewModel ADObjectSelectDialogViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<ADObjectSelectDialogViewModel>(); }
        }
        
        public EditReportNameDialogViewModel EditReportNameDialogViewModel
        {
            get { return App.ServiceProvider.GetRequiredService<EditReportNameDialogViewModel>(); }
        }
    }
}
