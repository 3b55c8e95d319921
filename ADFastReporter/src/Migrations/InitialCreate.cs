/*
 * Builds the program's SQLite schema from nothing and seeds it. Up creates ten tables, indexes
 * every foreign-key column, then inserts the field catalogue parsed by ReadFieldsCsv, three filter
 * groups with one criterion each, and ten built-in report forms. The seed inserts come after all
 * tables exist and run in dependency order: Fields before the criteria whose FieldId points at
 * them, and FilterGroup before the criteria and report forms that reference it. Down drops all ten
 * tables, each dependent table before the tables it points at, so the seeded rows go with them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ADFastReporter.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Connections is a principal table. DomainControllerItem, GeneratedReports and Tasks
            // each hold a ConnectionId pointing here with cascade delete, so deleting a connection
            // also removes those rows. Container is the only nullable column, and an insert that
            // leaves out SearchLevel gets 2. With the Sqlite:Autoincrement annotation, SQLite
            // gives each new row an id above the largest ever used, so ids of deleted rows are not
            // handed out again.
            migrationBuilder.CreateTable(
                name: "Connections",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Server = table.Column<string>(type: "TEXT", nullable: false),
                    UseCurrentUser = table.Column<bool>(type: "INTEGER", nullable: false),
                    UseCurrentDomain = table.Column<bool>(type: "INTEGER", nullable: false),
                    Username = table.Column<string>(type: "TEXT", nullable: false),
                    SavePass = table.Column<bool>(type: "INTEGER", nullable: false),
                    UseAsDefault = table.Column<bool>(type: "INTEGER", nullable: false),
                    Container = table.Column<string>(type: "TEXT", nullable: true),
                    SearchLevel = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 2)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Connections", x => x.Id);
                });

            // Fields holds the catalogue that the CSV seed fills further down, with ids taken from
            // the file. FilterCriteria rows refer to it by FieldId. Name is its only nullable
            // column, and the four bool columns are stored as INTEGER 0 or 1.
            migrationBuilder.CreateTable(
                name: "Fields",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DisplayName = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    DataType = table.Column<int>(type: "INTEGER", nullable: false),
                    ReportType = table.Column<int>(type: "INTEGER", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: false),
                    OneDC = table.Column<bool>(type: "INTEGER", nullable: false),
                    UseGC = table.Column<bool>(type: "INTEGER", nullable: false),
                    NoFilter = table.Column<bool>(type: "INTEGER", nullable: false),
                    FieldCategory = table.Column<int>(type: "INTEGER", nullable: false),
                    ProOnly = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Fields", x => x.Id);
                });

            // FilterGroup rows are referenced from three places: FilterCriteria.FilterGroupId with
            // cascade delete, and FilterCriteria.SubFilterGroupId and ReportForms.FilterGroupId,
            // neither of which sets a cascade.
            migrationBuilder.CreateTable(
                name: "FilterGroup",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Condition = table.Column<int>(type: "INTEGER", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FilterGroup", x => x.Id);
                });

            // UserSettings.Id has no autoincrement annotation, so whatever code inserts a row must
            // supply its id. Value may be null.
            migrationBuilder.CreateTable(
                name: "UserSettings",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserSettings", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "DomainControllerItem",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    ConnectionId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DomainControllerItem", x => x.Id);
                    // Deleting a connection deletes its DomainControllerItem rows through this
                    // cascade.
                    table.ForeignKey(
                        name: "FK_DomainControllerItem_Connections_ConnectionId",
                        column: x => x.ConnectionId,
                        principalTable: "Connections",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // FilterGroupId is required, so every criterion belongs to exactly one group. FieldId
            // and SubFilterGroupId both accept null.
            migrationBuilder.CreateTable(
                name: "FilterCriteria",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    FilterGroupId = table.Column<int>(type: "INTEGER", nullable: false),
                    FieldId = table.Column<int>(type: "INTEGER", nullable: true),
                    Operation = table.Column<int>(type: "INTEGER", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: true),
                    SubFilterGroupId = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FilterCriteria", x => x.Id);
                    // This key and the SubFilterGroupId key give no onDelete, so deleting a field
                    // or a referenced group does not cascade to the criteria that point at it.
                    table.ForeignKey(
                        name: "FK_FilterCriteria_Fields_FieldId",
                        column: x => x.FieldId,
                        principalTable: "Fields",
                        principalColumn: "Id");
                    // Deleting a FilterGroup removes every criterion that belongs to it.
                    table.ForeignKey(
                        name: "FK_FilterCriteria_FilterGroup_FilterGroupId",
                        column: x => x.FilterGroupId,
                        principalTable: "FilterGroup",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_FilterCriteria_FilterGroup_SubFilterGroupId",
                        column: x => x.SubFilterGroupId,
                        principalTable: "FilterGroup",
                        principalColumn: "Id");
                });

            // FilterGroupId may be null, and the seeded forms use null for their unfiltered
            // reports. LastUsed is a nullable DateTime stored as TEXT, which is how EF's SQLite
            // provider maps DateTime.
            migrationBuilder.CreateTable(
                name: "ReportForms",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: false),
                    ReportType = table.Column<int>(type: "INTEGER", nullable: false),
                    DisplayAttributes = table.Column<string>(type: "TEXT", nullable: false),
                    FilterGroupId = table.Column<int>(type: "INTEGER", nullable: true),
                    SubGroupID = table.Column<int>(type: "INTEGER", nullable: false),
                    IsFavorite = table.Column<bool>(type: "INTEGER", nullable: false),
                    LastUsed = table.Column<DateTime>(type: "TEXT", nullable: true),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    IsBuiltInReportForm = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ReportForms", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ReportForms_FilterGroup_FilterGroupId",
                        column: x => x.FilterGroupId,
                        principalTable: "FilterGroup",
                        principalColumn: "Id");
                });

            // Each GeneratedReports row is tied to one connection and one report form, and
            // deleting either one deletes the row. Values is a string property on a BLOB column.
            // Errors is the only nullable column.
            migrationBuilder.CreateTable(
                name: "GeneratedReports",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ConnectionId = table.Column<int>(type: "INTEGER", nullable: false),
                    Created = table.Column<DateTime>(type: "TEXT", nullable: false),
                    CreatedBy = table.Column<string>(type: "TEXT", nullable: false),
                    Errors = table.Column<string>(type: "TEXT", nullable: true),
                    FilterDesc = table.Column<string>(type: "TEXT", nullable: false),
                    Notes = table.Column<string>(type: "TEXT", nullable: false),
                    RecordCount = table.Column<int>(type: "INTEGER", nullable: false),
                    ReportFormId = table.Column<int>(type: "INTEGER", nullable: false),
                    Values = table.Column<string>(type: "BLOB", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GeneratedReports", x => x.Id);
                    table.ForeignKey(
                        name: "FK_GeneratedReports_Connections_ConnectionId",
                        column: x => x.ConnectionId,
                        principalTable: "Connections",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_GeneratedReports_ReportForms_ReportFormId",
                        column: x => x.ReportFormId,
                        principalTable: "ReportForms",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // A task needs both a connection and a report form. Deleting either cascades here, and
            // then on through TaskHistory's key to that task's history rows.
            migrationBuilder.CreateTable(
                name: "Tasks",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: false),
                    ConnectionId = table.Column<int>(type: "INTEGER", nullable: false),
                    ReportFormId = table.Column<int>(type: "INTEGER", nullable: false),
                    UserMode = table.Column<int>(type: "INTEGER", nullable: false),
                    RunAsUsername = table.Column<string>(type: "TEXT", nullable: false),
                    DisplayAttributes = table.Column<string>(type: "TEXT", nullable: false),
                    SaveInDB = table.Column<bool>(type: "INTEGER", nullable: false),
                    ExportToFile = table.Column<bool>(type: "INTEGER", nullable: false),
                    ExportFormat = table.Column<int>(type: "INTEGER", nullable: false),
                    ExportPath = table.Column<string>(type: "TEXT", nullable: false),
                    FileNameMask = table.Column<string>(type: "TEXT", nullable: false),
                    SendEmail = table.Column<bool>(type: "INTEGER", nullable: false),
                    EmailFormat = table.Column<int>(type: "INTEGER", nullable: false),
                    EmailTo = table.Column<string>(type: "TEXT", nullable: false),
                    EmailCC = table.Column<string>(type: "TEXT", nullable: false),
                    EmailSubject = table.Column<string>(type: "TEXT", nullable: false),
                    EmailBody = table.Column<string>(type: "TEXT", nullable: false),
                    EnableDebugLogging = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Tasks", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Tasks_Connections_ConnectionId",
                        column: x => x.ConnectionId,
                        principalTable: "Connections",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Tasks_ReportForms_ReportFormId",
                        column: x => x.ReportFormId,
                        principalTable: "ReportForms",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // TaskHistory.TaskDefinitionId points at Tasks.Id with cascade delete, so history rows
            // exist only as long as their task does.
            migrationBuilder.CreateTable(
                name: "TaskHistory",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    TaskDefinitionId = table.Column<int>(type: "INTEGER", nullable: false),
                    DateTime = table.Column<DateTime>(type: "TEXT", nullable: false),
                    AccountsFound = table.Column<int>(type: "INTEGER", nullable: false),
                    Username = table.Column<string>(type: "TEXT", nullable: false),
                    MachineName = table.Column<string>(type: "TEXT", nullable: false),
                    ADUsername = table.Column<string>(type: "TEXT", nullable: false),
                    Errors = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TaskHistory", x => x.Id);
                    table.ForeignKey(
                        name: "FK_TaskHistory_Tasks_TaskDefinitionId",
                        column: x => x.TaskDefinitionId,
                        principalTable: "Tasks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each foreign-key column gets its own non-unique index, so looking up or
            // cascade-deleting children by parent id can use the index instead of scanning the
            // child table.
            migrationBuilder.CreateIndex(
                name: "IX_DomainControllerItem_ConnectionId",
                table: "DomainControllerItem",
                column: "ConnectionId");

            migrationBuilder.CreateIndex(
                name: "IX_FilterCriteria_FieldId",
                table: "FilterCriteria",
                column: "FieldId");

            migrationBuilder.CreateIndex(
                name: "IX_FilterCriteria_FilterGroupId",
                table: "FilterCriteria",
                column: "FilterGroupId");

            // This is the only unique index: a FilterGroup can be the SubFilterGroupId of at most
            // one criterion. SQLite treats NULLs as distinct in a unique index, so any number of
            // criteria may leave SubFilterGroupId null.
            migrationBuilder.CreateIndex(
                name: "IX_FilterCriteria_SubFilterGroupId",
                table: "FilterCriteria",
                column: "SubFilterGroupId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_GeneratedReports_ConnectionId",
                table: "GeneratedReports",
                column: "ConnectionId");

            migrationBuilder.CreateIndex(
                name: "IX_GeneratedReports_ReportFormId",
                table: "GeneratedReports",
                column: "ReportFormId");

            migrationBuilder.CreateIndex(
                name: "IX_ReportForms_FilterGroupId",
                table: "ReportForms",
                column: "FilterGroupId");

            migrationBuilder.CreateIndex(
                name: "IX_TaskHistory_TaskDefinitionId",
                table: "TaskHistory",
                column: "TaskDefinitionId");

            migrationBuilder.CreateIndex(
                name: "IX_Tasks_ConnectionId",
                table: "Tasks",
                column: "ConnectionId");

            migrationBuilder.CreateIndex(
                name: "IX_Tasks_ReportFormId",
                table: "Tasks",
                column: "ReportFormId");

            // The field catalogue is Database/Fields.csv, embedded in this assembly; the old
            // program's database is built from the same file.
            var fields = ReadFieldsCsv();
            // The array has one row per CSV data line and one slot per name in the InsertData
            // column list below. Slot k is written to the k-th name there, so the CSV columns must
            // be in this order: Id, Name, DisplayName, ReportType, Description, DataType,
            // FieldCategory, then the four flags.
            var values = new object[fields.Count, 11];
            for (int i = 0; i < fields.Count; i++)
            {
                var f = fields[i];
                // int.Parse throws FormatException on an empty or non-numeric cell, and the same
                // holds for cells 3, 5 and 6. A row with fewer than eleven cells throws
                // IndexOutOfRangeException. Either error aborts the migration before any seed row
                // is inserted.
                values[i, 0] = int.Parse(f[0]);
                values[i, 1] = f[1];
                // Text cells are stored as read, so an empty Name cell becomes an empty string,
                // not null.
                values[i, 2] = f[2];
                values[i, 3] = int.Parse(f[3]);
                values[i, 4] = f[4];
                values[i, 5] = int.Parse(f[5]);
                values[i, 6] = int.Parse(f[6]);
                // Only the exact text 1 gives true. A cell of 0, an empty cell, TRUE, or a 1 with
                // surrounding spaces all give false. Example: flag cells 1,0,,1 give OneDC true,
                // UseGC false, NoFilter false and ProOnly true.
                values[i, 7] = f[7] == "1";
                values[i, 8] = f[8] == "1";
                values[i, 9] = f[9] == "1";
                values[i, 10] = f[10] == "1";
            }
            // The ids are inserted explicitly. Because the table uses AUTOINCREMENT, SQLite then
            // numbers later rows above the largest seeded id, so rows added afterwards cannot take
            // a catalogue id.
            migrationBuilder.InsertData(
                table: "Fields",
                columns: new[] { "Id", "Name", "DisplayName", "ReportType", "Description", "DataType", "FieldCategory", "OneDC", "UseGC", "NoFilter", "ProOnly" },
                values: values);

            // Built-in report forms, one or two per report type, under sub group 1.
            migrationBuilder.InsertData(
                table: "FilterGroup",
                columns: new[] { "Id", "Condition", "Code" },
                values: new object[,]
                {
                    { 1, 0, "FG_001" },
                    { 2, 0, "FG_002" },
                    { 3, 0, "FG_003" }
                });

            // Each criterion belongs to the filter group with the same id. Its FieldId must be an
            // Id loaded from the CSV above, since the FieldId column is a foreign key into Fields.
            migrationBuilder.InsertData(
                table: "FilterCriteria",
                columns: new[] { "Id", "FilterGroupId", "FieldId", "Operation", "Value", "SubFilterGroupId" },
                values: new object[,]
                {
                    { 1, 1, 994, 19, "TRUE", null },
                    { 2, 2, 995, 19, "TRUE", null },
                    { 3, 3, 1152, 3, "", null }
                });

            // DisplayAttributes is a comma-separated string of numbers with no spaces.
            // FilterGroupId is null for the four-unfiltered-style forms without a filter and is 1,
            // 2 or 3 for forms 2, 4 and 6, matching the groups seeded above. The ReportType values
            // used here (1, 2, 4, 8, 16, 32, 64 and 128) are each a single bit.
            migrationBuilder.InsertData(
                table: "ReportForms",
                columns: new[] { "Id", "Name", "ReportType", "Description", "DisplayAttributes", "SubGroupID", "IsFavorite", "LastUsed", "IsBuiltInReportForm", "FilterGroupId", "Code" },
                values: new object[,]
                {
                    { 1, "All users", 1, "Get all user accounts.", "1180,1181,753,1182,756,1375,994", 1, false, null, true, null, "RF_001" },
                    { 2, "Disabled users", 1, "Get disabled user accounts.", "1180,1181,753,1182,756,1375,994", 1, false, null, true, 1, "RF_002" },
                    { 3, "All computers", 2, "Get all computer accounts.", "819,787,818,960,799,1376", 1, false, null, true, null, "RF_003" },
                    { 4, "Disabled computers", 2, "Get disabled computer accounts.", "819,787,818,960,799,1376", 1, false, null, true, 2, "RF_004" },
                    { 5, "All groups", 4, "Get all groups.", "826,836,839,1099,828,1127", 1, false, null, true, null, "RF_005" },
                    { 6, "Mail enabled recipients", 8, "Get all users, groups and contacts with an email alias.", "1178,1152,1154,1151", 1, false, null, true, 3, "RF_006" },
                    { 7, "All contacts", 16, "Get all contacts.", "1076,853,842,1197,1202", 1, false, null, true, null, "RF_007" },
                    { 8, "All printers", 32, "Get all published printers.", "1427,1428,1429", 1, false, null, true, null, "RF_008" },
                    { 9, "All group policy objects", 64, "Get all group policy objects.", "1431,1432,1433,1434", 1, false, null, true, null, "RF_009" },
                    { 10, "All organizational units", 128, "Get all organizational units.", "1435,1436", 1, false, null, true, null, "RF_010" }
                });
        }

        /// <summary>
        /// Reads the embedded Fields.csv (RFC 4180: a header line, then one row per field; quoted
        /// values may hold commas, doubled quotes and line breaks).
        /// </summary>
        private static List<string[]> ReadFieldsCsv()
        {
            string text;
            // GetManifestResourceStream returns null when no resource has this name, and the
            // StreamReader constructor then throws ArgumentNullException. This StreamReader
            // constructor also detects a byte order mark, so a UTF-8 BOM at the start of the file
            // does not end up in the first header cell.
            using (var stream = typeof(InitialCreate).Assembly.GetManifestResourceStream("ADFastReporter.Database.Fields.csv"))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }

            var rows = new List<string[]>();
            var row = new List<string>();
            var value = new StringBuilder();
            // quoted tells whether the scanner is inside a quoted part. While it is set, commas
            // and line breaks are copied into the value instead of ending it.
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    // Inside quotes, a doubled quote is an escaped quote: one quote is kept and i
                    // steps past the second. A single quote ends the quoted part but not the
                    // value, so characters after it, up to the next comma, are still appended.
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { value.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else value.Append(c);
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(value.ToString()); value.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    // A CR followed by LF counts as one line end. Skipping the LF here keeps it
                    // from closing a second, empty row. A lone CR or a lone LF also ends a row.
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(value.ToString()); value.Clear();
                    // ToArray copies the cells, so clearing row afterwards leaves the stored row
                    // unchanged.
                    rows.Add(row.ToArray()); row.Clear();
                }
                else value.Append(c);
            }
            // Flushes a last line that has no line break after it. When the text ends with a line
            // break, value and row are both empty here, so no extra row is added.
            if (value.Length > 0 || row.Count > 0)
            {
                row.Add(value.ToString());
                rows.Add(row.ToArray());
            }
            // Drops the header line. If the resource is empty, there are no rows and this throws
            // ArgumentOutOfRangeException.
            rows.RemoveAt(0);
            return rows;
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Tables that hold foreign keys go first: DomainControllerItem, FilterCriteria,
            // GeneratedReports and TaskHistory. Tasks is dropped before Connections and
            // ReportForms, which it points at.
            migrationBuilder.DropTable(
                name: "DomainControllerItem");

            migrationBuilder.DropTable(
                name: "FilterCriteria");

            migrationBuilder.DropTable(
                name: "GeneratedReports");

            migrationBuilder.DropTable(
                name: "TaskHistory");

            migrationBuilder.DropTable(
                name: "UserSettings");

            // Fields can be dropped here because FilterCriteria, the only table pointing at it, is
            // already gone.
            migrationBuilder.DropTable(
                name: "Fields");

            migrationBuilder.DropTable(
                name: "Tasks");

            migrationBuilder.DropTable(
                name: "Connections");

            migrationBuilder.DropTable(
                name: "ReportForms");

            // FilterGroup goes last, since FilterCriteria and ReportForms, which both point at it,
            // have been dropped by now.
            migrationBuilder.DropTable(
                name: "FilterGroup");
        }
    }
}
