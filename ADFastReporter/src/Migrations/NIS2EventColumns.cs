/*
 * Lifts the NOT NULL rule from a set of text columns across six tables and adds eight review and
 * resolution columns to NIS2Events. Up first relaxes the Tasks, ReportForms and NIS2Events text
 * columns, then adds the new columns, then relaxes GeneratedReports.Values, two Fields columns and
 * DomainControllerItem.Name. The added bool and int columns are NOT NULL with defaults, so
 * existing rows get false or 0; the other added columns are nullable and start as null. Down drops
 * the eight added columns and then sets each relaxed column back to NOT NULL with an empty-string
 * default. Up expects a NIS2Events table that already has UserAccount, Description and
 * AffectedObject columns.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ADFastReporter.Migrations
{
    /// <inheritdoc />
    public partial class NIS2EventColumns : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only nullability changes: the type stays TEXT, and oldClrType and oldType record the
            // column as it is before this step. SQLite's ALTER TABLE cannot change a column's NOT
            // NULL rule, so EF's SQLite provider carries this out by rebuilding the table and
            // copying its rows.
            migrationBuilder.AlterColumn<string>(
                name: "RunAsUsername",
                table: "Tasks",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            // After this step, Tasks.Name may hold null, so code that reads task rows has to
            // accept a missing name.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "Tasks",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            // FileNameMask and ExportPath are both relaxed. ExportToFile and ExportFormat are not
            // touched and stay NOT NULL.
            migrationBuilder.AlterColumn<string>(
                name: "FileNameMask",
                table: "Tasks",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            migrationBuilder.AlterColumn<string>(
                name: "ExportPath",
                table: "Tasks",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            // The four e-mail text columns are relaxed one by one. SendEmail and EmailFormat are
            // not altered and keep their NOT NULL rule.
            migrationBuilder.AlterColumn<string>(
                name: "EmailTo",
                table: "Tasks",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            migrationBuilder.AlterColumn<string>(
                name: "EmailSubject",
                table: "Tasks",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            migrationBuilder.AlterColumn<string>(
                name: "EmailCC",
                table: "Tasks",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            migrationBuilder.AlterColumn<string>(
                name: "EmailBody",
                table: "Tasks",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            // DisplayAttributes is relaxed both here on Tasks and further down on ReportForms, so
            // either table may now store null in place of the comma-separated string.
            migrationBuilder.AlterColumn<string>(
                name: "DisplayAttributes",
                table: "Tasks",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            // Tasks.Description is the last Tasks column relaxed. In Up, the ten Tasks changes
            // come before the ReportForms and NIS2Events ones.
            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "Tasks",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            migrationBuilder.AlterColumn<string>(
                name: "DisplayAttributes",
                table: "ReportForms",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            // ReportForms.Code may now be null. Rows already in the table, including the seeded
            // built-in forms, keep the codes they already have.
            migrationBuilder.AlterColumn<string>(
                name: "Code",
                table: "ReportForms",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            // maxLength equals oldMaxLength, so the recorded 100-character limit stays and only
            // nullability changes. SQLite does not enforce a length on TEXT, so the limit is
            // carried in the EF model, not checked by the database.
            migrationBuilder.AlterColumn<string>(
                name: "UserAccount",
                table: "NIS2Events",
                type: "TEXT",
                maxLength: 100,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldMaxLength: 100);

            // As with UserAccount, the 500 limit is kept unchanged and only the NOT NULL rule is
            // lifted.
            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "NIS2Events",
                type: "TEXT",
                maxLength: 500,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldMaxLength: 500);

            migrationBuilder.AlterColumn<string>(
                name: "AffectedObject",
                table: "NIS2Events",
                type: "TEXT",
                maxLength: 200,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldMaxLength: 200);

            // Added as nullable with no default, so existing NIS2Events rows read
            // ComplianceOfficerNotes as null.
            migrationBuilder.AddColumn<string>(
                name: "ComplianceOfficerNotes",
                table: "NIS2Events",
                type: "TEXT",
                nullable: true);

            // A new NOT NULL column needs a value for the rows already in the table. defaultValue
            // false supplies it, so every existing event gets IsResolved false, and
            // NotificationPending below does the same.
            migrationBuilder.AddColumn<bool>(
                name: "IsResolved",
                table: "NIS2Events",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "NotificationPending",
                table: "NIS2Events",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // Existing events get RecordCount 0 from the default, since the column is NOT NULL.
            migrationBuilder.AddColumn<int>(
                name: "RecordCount",
                table: "NIS2Events",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "ReportName",
                table: "NIS2Events",
                type: "TEXT",
                nullable: true);

            // DateTime columns are stored as TEXT. ResolvedAt and ReviewedAt are nullable, so
            // existing rows start with null in both.
            migrationBuilder.AddColumn<DateTime>(
                name: "ResolvedAt",
                table: "NIS2Events",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ResolvedBy",
                table: "NIS2Events",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "ReviewedAt",
                table: "NIS2Events",
                type: "TEXT",
                nullable: true);

            // Values keeps its BLOB column type while its CLR type stays string; only the NOT NULL
            // rule is dropped.
            migrationBuilder.AlterColumn<string>(
                name: "Values",
                table: "GeneratedReports",
                type: "BLOB",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "BLOB");

            // Fields.DisplayName and Fields.Description become optional. Catalogue rows already
            // stored keep their text.
            migrationBuilder.AlterColumn<string>(
                name: "DisplayName",
                table: "Fields",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "Fields",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            // DomainControllerItem.Name is the last column relaxed. Down also restores it last.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "DomainControllerItem",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The added columns are dropped before the relaxed columns are restored. Dropping a
            // column discards its values, so notes, resolution data and counts recorded after Up
            // are lost.
            migrationBuilder.DropColumn(
                name: "ComplianceOfficerNotes",
                table: "NIS2Events");

            migrationBuilder.DropColumn(
                name: "IsResolved",
                table: "NIS2Events");

            migrationBuilder.DropColumn(
                name: "NotificationPending",
                table: "NIS2Events");

            migrationBuilder.DropColumn(
                name: "RecordCount",
                table: "NIS2Events");

            migrationBuilder.DropColumn(
                name: "ReportName",
                table: "NIS2Events");

            migrationBuilder.DropColumn(
                name: "ResolvedAt",
                table: "NIS2Events");

            migrationBuilder.DropColumn(
                name: "ResolvedBy",
                table: "NIS2Events");

            migrationBuilder.DropColumn(
                name: "ReviewedAt",
                table: "NIS2Events");

            // Each restore sets NOT NULL with defaultValue "" as the column's default. oldNullable
            // true records that the column is nullable before this step.
            migrationBuilder.AlterColumn<string>(
                name: "RunAsUsername",
                table: "Tasks",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "Tasks",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "FileNameMask",
                table: "Tasks",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "ExportPath",
                table: "Tasks",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "EmailTo",
                table: "Tasks",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "EmailSubject",
                table: "Tasks",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "EmailCC",
                table: "Tasks",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "EmailBody",
                table: "Tasks",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "DisplayAttributes",
                table: "Tasks",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "Tasks",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "DisplayAttributes",
                table: "ReportForms",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Code",
                table: "ReportForms",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            // The NIS2Events restores keep maxLength equal to oldMaxLength, so the 100, 500 and
            // 200 limits stay as they were.
            migrationBuilder.AlterColumn<string>(
                name: "UserAccount",
                table: "NIS2Events",
                type: "TEXT",
                maxLength: 100,
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldMaxLength: 100,
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "NIS2Events",
                type: "TEXT",
                maxLength: 500,
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldMaxLength: 500,
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "AffectedObject",
                table: "NIS2Events",
                type: "TEXT",
                maxLength: 200,
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldMaxLength: 200,
                oldNullable: true);

            // Values is set back to NOT NULL with an empty-string default, even though its column
            // type is BLOB.
            migrationBuilder.AlterColumn<string>(
                name: "Values",
                table: "GeneratedReports",
                type: "BLOB",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "BLOB",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "DisplayName",
                table: "Fields",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "Fields",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            // DomainControllerItem.Name is restored last, matching its place as the last change
            // made in Up.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "DomainControllerItem",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);
        }
    }
}
