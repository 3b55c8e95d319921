/*
 * Groups the WinForms controls and click handler that belong to one report type into a single
 * holder. The constructor copies each argument into a property with a private setter, so callers
 * cannot reassign the references afterwards, though the controls themselves stay mutable. Nothing
 * is validated, and null arguments are stored as given.
 */
using System;
using System.Windows.Forms;

namespace ADFastReporter
{
    /// <summary>
    /// Класс содержит управляющие элементы интерфейса для одного  вида отчета
    /// </summary>
    public class ReportTypeParams
    {
        public int ReportTypeId { get; private set; }
        public TreeView ReportView { get; private set; }
        public ListView FieldsListView { get; private set; }
        public ListView DisplayFieldsListView { get; private set; }
        public Label FieldLdapNameLabel { get; private set; }
        public Label FieldDescriptionLabel { get; private set; }
        public ToolStripMenuItem MenuItem { get; private set; }
        public MenuStrip MainMenu { get; private set; }
        public ListBox FilterListBox { get; private set; }
        /// <summary>
        /// Unlike the other properties, this holds a delegate rather than a control.
        /// </summary>
        public EventHandler ReportItemClick { get; private set; }
        public TextBox ReportDescription { get; private set; }
        public Button FilterAddBtn { get; private set; }
        public Button FilterRemoveBtn { get; private set; }
        public Panel SetupPanel { get; private set; }
        public Panel LogInfoPanel { get; private set; }

        
        /// <summary>
        /// Arguments map one to one, in order, onto the properties. Several parameters share a type
        /// (two ListViews, two Labels, two Buttons and two Panels), so swapping two of them still
        /// compiles but binds the wrong control.
        /// </summary>
        public ReportTypeParams(int reportTypeId, TreeView reportView, ListView fieldsListView, ListView displayFieldsListView,
            Label ldapNameLabel, Label fieldDescLabel, ToolStripMenuItem menuItem, MenuStrip mainMenu, ListBox filterLB,
            EventHandler reportItemClick, TextBox reportDesc,
            Button filterAddButton, Button filterRemoveButton, Panel setupPanel, Panel logInfoPanel)
        {
            ReportTypeId = reportTypeId;
            ReportView = reportView;
            FieldsListView = fieldsListView;
            DisplayFieldsListView = displayFieldsListView;
            FieldLdapNameLabel = ldapNameLabel;
            FieldDescriptionLabel = fieldDescLabel;
            MenuItem = menuItem;
            MainMenu = mainMenu;
            FilterListBox = filterLB;
            ReportItemClick = reportItemClick;
            ReportDescription = reportDesc;
            FilterAddBtn = filterAddButton;
            FilterRemoveBtn = filterRemoveButton;
            SetupPanel = setupPanel;
            LogInfoPanel = logInfoPanel;
        }
    }
}
