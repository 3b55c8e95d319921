using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace ADFastReporter.Models
{
    /// <summary>
    /// Entitiy class for Report form of the software.
    /// </summary>
    public partial class Report : ObservableObject
    {
        /// <summary>
        /// Fields marked [ObservableProperty] generate public properties that raise change
        /// notifications. Assign through the generated property, because writing the field directly
        /// notifies no one.
        /// </summary>
        [ObservableProperty]
        private int id;

        [ObservableProperty]
        private DateTime created;

        [ObservableProperty]
        private string createdBy;

        [ObservableProperty]
        private int connectionId;

        /// <summary>
        /// The ForeignKey attribute names ConnectionId, the generated property of connectionId
        /// above.
        /// </summary>
        [ObservableProperty]
        [ForeignKey("ConnectionId")]
        private Connection connection;

        /// <summary>
        /// Gets or sets the values of the report as lines (each dictionary is one line).
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        public List<Dictionary<int, object>> Values { get; set; }

        [ObservableProperty]
        private int recordCount;

        [ObservableProperty]
        private string notes;

        [ObservableProperty]
        private string filterDesc;

        [ObservableProperty]
        private int reportFormId;

        [ObservableProperty]
        [ForeignKey("reportFormId")]
        private ReportForm reportForm;

        [ObservableProperty]
        private string errors;

        /// <summary>
        /// Gets or sets the NIS2 category if this is a NIS2-relevant report
        /// </summary>
        public NIS2EventCategory? NIS2Category { get; set; }

        /// <summary>
        /// Gets or sets the NIS2 severity if this is a NIS2-relevant report
        /// </summary>
        public NIS2Severity? NIS2Severity { get; set; }

        /// <summary>
        /// Gets or sets whether NIS2 notification is required
        /// </summary>
        public bool NIS2NotificationRequired { get; set; }
    }
}
