/*
 * Records one run of a task definition: when it ran, how many accounts it found, who ran it and on
 * which machine, and any errors. Each private field gets a generated property that raises change
 * notifications.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ADFastReporter.Core;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ADFastReporter.Models
{
    public partial class TaskHistoryItem : ObservableObject
    {
        [ObservableProperty]
        private int id;
        [ObservableProperty]
        private int taskDefinitionId;
        /// <summary>
        /// Links this navigation to the generated TaskDefinitionId property as its foreign key.
        /// </summary>
        [ObservableProperty]
        [ForeignKey("TaskDefinitionId")]
        private TaskDefinition taskDefinition;
        [ObservableProperty]
        private DateTime dateTime;
        [ObservableProperty]
        private int accountsFound;
        [ObservableProperty]
        private string username;
        [ObservableProperty]
        private string machineName;
        [ObservableProperty]
        private string aDUsername;
        [ObservableProperty]
        private string errors;
    }
}
