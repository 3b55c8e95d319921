/*
 * ObservableObject base that adds an overridable integer id and a ProVersionOnly event, which
 * OnProVersionOnly raises with a null sender.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace ADFastReporter.ViewModels
{
    public class ViewModelBaseWithId : ObservableObject
    {
        public virtual int ViewModelId { get; set; }

        public virtual event EventHandler<ProOnlyEventArgs> ProVersionOnly;

        protected void OnProVersionOnly(ProOnlyEventArgs args) 
        {
            ProVersionOnly?.Invoke(null, args);
        }
    }
}
