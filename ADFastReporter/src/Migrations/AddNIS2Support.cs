/*
 * Schema migration that adds NIS2 tracking to the database. It adds three columns to
 * GeneratedReports and creates an NIS2Events table indexed on Category, RequiresNotification and
 * Timestamp. It then inserts six Fields rows with FieldCategory 200, the category that
 * UserDataController.InjectNIS2FieldsFromDatabase loads into the field list. Down drops the table
 * and columns and deletes those six rows by display name.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ADFastReporter.Migrations
{
    /// <inheritdoc />
    public partial class AddNIS2Support : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing report rows need no value and stay NULL.
            migrationBuilder.AddColumn<string>(
                name: "NIS2Category",
                table: "GeneratedReports",
                type: "TEXT",
                nullable: true);

            // Non-nullable, so the default of false is needed to fill the column for rows that
            // already exist. SQLite stores it as INTEGER 0 or 1.
            migrationBuilder.AddColumn<bool>(
                name: "NIS2NotificationRequired",
                table: "GeneratedReports",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // Nullable text like NIS2Category; older rows keep NULL.
            migrationBuilder.AddColumn<string>(
                name: "NIS2Severity",
                table: "GeneratedReports",
                type: "TEXT",
                nullable: true);

            // Booleans map to INTEGER and DateTimes to TEXT because SQLite has no native types for
            // them. Category and Severity are stored as integers.
            migrationBuilder.CreateTable(
                name: "NIS2Events",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Timestamp = table.Column<DateTime>(type: "TEXT", nullable: false),
                    EventType = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    Description = table.Column<string>(type: "TEXT", maxLength: 500, nullable: false),
                    UserAccount = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    AffectedObject = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    Category = table.Column<int>(type: "INTEGER", nullable: false),
                    Severity = table.Column<int>(type: "INTEGER", nullable: false),
                    RequiresNotification = table.Column<bool>(type: "INTEGER", nullable: false),
                    NotificationSent = table.Column<bool>(type: "INTEGER", nullable: false),
                    NotificationSentAt = table.Column<DateTime>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Id is the only key; nothing else in the table is declared unique, so
                    // identical events can be stored more than once.
                    table.PrimaryKey("PK_NIS2Events", x => x.Id);
                });

            // One index for each column the event queries filter or sort on: category,
            // notification flag and time.
            migrationBuilder.CreateIndex(
                name: "IX_NIS2Events_Category",
                table: "NIS2Events",
                column: "Category");

            migrationBuilder.CreateIndex(
                name: "IX_NIS2Events_RequiresNotification",
                table: "NIS2Events",
                column: "RequiresNotification");

            migrationBuilder.CreateIndex(
                name: "IX_NIS2Events_Timestamp",
                table: "NIS2Events",
                column: "Timestamp");

            // Insert NIS2 fields into the Fields table
            migrationBuilder.Sql(@"
                INSERT INTO `Fields` (DisplayName, Name, DataType, ReportType, Description, OneDC, UseGC, NoFilter, FieldCategory, ProOnly) 
                VALUES ('Employee Type','employeeType',0,1,'Type of employee (FTE, Contractor, Vendor) for NIS2 supply chain tracking.',1,0,0,200,0);
                ");
            // Same column list as the row above; each row carries FieldCategory 200 so it is
            // picked up as an NIS2 field.
            migrationBuilder.Sql(@"
                INSERT INTO `Fields` (DisplayName, Name, DataType, ReportType, Description, OneDC, UseGC, NoFilter, FieldCategory, ProOnly) 
                VALUES ('External Contractor Flag','extensionAttribute1',0,1,'Indicates if user is an external contractor for NIS2 compliance.',1,0,0,200,0);
                ");
            // This and the next two rows have an empty Name and are identified only by their
            // DisplayName and DataType values.
            migrationBuilder.Sql(@"
                INSERT INTO `Fields` (DisplayName, Name, DataType, ReportType, Description, OneDC, UseGC, NoFilter, FieldCategory, ProOnly) 
                VALUES ('Days Since Last Logon','',500,1,'Number of days since last logon for NIS2 inactive account tracking.',1,0,0,200,0);
                ");
            migrationBuilder.Sql(@"
                INSERT INTO `Fields` (DisplayName, Name, DataType, ReportType, Description, OneDC, UseGC, NoFilter, FieldCategory, ProOnly) 
                VALUES ('Has Privileged Access','',501,1,'Indicates if account has administrative privileges for NIS2 compliance.',1,0,0,200,0);
                ");
            // One of two rows with ReportType 5; the other four use ReportType 1.
            migrationBuilder.Sql(@"
                INSERT INTO `Fields` (DisplayName, Name, DataType, ReportType, Description, OneDC, UseGC, NoFilter, FieldCategory, ProOnly) 
                VALUES ('Access Review Required','',502,5,'Indicates if access review is required based on NIS2 criteria.',1,0,0,200,0);
                ");
            // Last of the six inserts; Down deletes by these exact display names, so the texts
            // must match there.
            migrationBuilder.Sql(@"
                INSERT INTO `Fields` (DisplayName, Name, DataType, ReportType, Description, OneDC, UseGC, NoFilter, FieldCategory, ProOnly) 
                VALUES ('NIS2 Compliance Notes','info',0,5,'Notes related to NIS2 compliance status.',1,0,0,200,0);
                ");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The table is dropped first; the column drops below do not depend on it, so the order
            // among these steps is free.
            migrationBuilder.DropTable(
                name: "NIS2Events");

            // Removing the columns discards any NIS2 values stored on reports.
            migrationBuilder.DropColumn(
                name: "NIS2Category",
                table: "GeneratedReports");

            // Drops the non-nullable flag together with its default.
            migrationBuilder.DropColumn(
                name: "NIS2NotificationRequired",
                table: "GeneratedReports");

            // Last of the three columns added in Up.
            migrationBuilder.DropColumn(
                name: "NIS2Severity",
                table: "GeneratedReports");

            // Remove NIS2 fields from the Fields table
            migrationBuilder.Sql("DELETE FROM Fields WHERE DisplayName IN ('Employee Type', 'External Contractor Flag', 'Days Since Last Logon', 'Has Privileged Access', 'Access Review Required', 'NIS2 Compliance Notes')");
        }
    }
}
