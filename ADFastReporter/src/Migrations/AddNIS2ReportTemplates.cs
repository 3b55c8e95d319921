/*
 * Seeds ten built-in report forms by running raw SQL against the ReportForms, FilterGroup and
 * FilterCriteria tables that the model maps. Each form is added in four steps. First the form is
 * inserted with a NULL FilterGroupId. Then its group is inserted under a fixed code, then criteria
 * that find that group by code through a subselect, and finally an update points the form at the
 * group. No generated id is ever captured, so the RF_NIS2 and FG_NIS2 codes are the only link
 * between the statements, and Down uses the same prefixes to remove the rows. Form 10 also nests a
 * second group beneath its root group.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ADFastReporter.Migrations
{
    public partial class AddNIS2ReportTemplates : Migration
    {
        /// <summary>
        /// Field ids are literals, so with foreign keys enforced, a FieldId that has no row in
        /// Fields makes its insert fail. Boolean columns are mapped to INTEGER, which is why
        /// IsFavorite and IsBuiltInReportForm are given as 0 and 1. All ten forms share SubGroupID
        /// 5 and start with LastUsed NULL.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Report Form 1: Privileged Accounts Audit
            migrationBuilder.Sql(@"
                INSERT INTO `ReportForms` (Name, ReportType, Description, DisplayAttributes, SubGroupID, IsFavorite, LastUsed, IsBuiltInReportForm, FilterGroupId, Code) 
                VALUES ('NIS2 - Privileged Accounts Audit', 1, 'Lists all accounts with elevated privileges for NIS2 access control compliance', '1180,1181,753,1182,752,756,945,994,1375,1237,779', 5, 0, NULL, 1, NULL, 'RF_NIS2_001');
                ");

            // The group is inserted before its criteria because the criteria find it only by this
            // code. Every group in this file that holds a single criterion uses Condition 0, as
            // this one does.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterGroup` (Condition, Code) VALUES (0, 'FG_NIS2_001');
                ");

            // The scalar subselect resolves the group id when the row is inserted. If no group had
            // this code, it would yield NULL, which the required FilterGroupId column rejects. If
            // two groups shared the code, SQLite would take just one of them. SubFilterGroupId
            // stays NULL because this row names a field instead of nesting a group.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_001'), 752, 21, '0', NULL);
                ");

            // Linking is a separate last step because the form row exists before its group does.
            // The WHERE clause matches by code, so every form carrying RF_NIS2_001 would be
            // pointed at this group.
            migrationBuilder.Sql(@"
                UPDATE `ReportForms` SET FilterGroupId = (SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_001') WHERE Code = 'RF_NIS2_001';
                ");

            // Report Form 2: Inactive User Accounts
            migrationBuilder.Sql(@"
                INSERT INTO `ReportForms` (Name, ReportType, Description, DisplayAttributes, SubGroupID, IsFavorite, LastUsed, IsBuiltInReportForm, FilterGroupId, Code) 
                VALUES ('NIS2 - Inactive User Accounts (90+ days)', 1, 'Identifies user accounts inactive for 90+ days for NIS2 compliance review', '1180,1181,753,1182,1375,758,756,945,994,1080,1083', 5, 0, NULL, 1, NULL, 'RF_NIS2_002');
                ");

            // Every group here that holds more than one criterion uses Condition 1; this one holds
            // two.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterGroup` (Condition, Code) VALUES (1, 'FG_NIS2_002');
                ");

            // The second row passes an empty string as Value, not NULL, with Operation 2, the same
            // pairing used in forms 4 and 9. The first row's Value joins a number and a keyword
            // with a semicolon, a shape form 8 reuses with 180.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_002'), 1375, 33, '90;BEFORE', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_002'), 758, 2, '', NULL);
                ");

            // When copying this block, change the group code in the subselect and the form code in
            // the WHERE clause together, or the form ends up linked to another form's group.
            migrationBuilder.Sql(@"
                UPDATE `ReportForms` SET FilterGroupId = (SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_002') WHERE Code = 'RF_NIS2_002';
                ");

            // Report Form 3: External Contractor Accounts
            migrationBuilder.Sql(@"
                INSERT INTO `ReportForms` (Name, ReportType, Description, DisplayAttributes, SubGroupID, IsFavorite, LastUsed, IsBuiltInReportForm, FilterGroupId, Code) 
                VALUES ('NIS2 - External Contractor Accounts', 1, 'Lists all external contractor and vendor accounts for supply chain security compliance', '1180,1181,753,1182,1072,1073,1083,756,945,994,1332', 5, 0, NULL, 1, NULL, 'RF_NIS2_003');
                ");

            // The five criteria below span two fields, with one row for each field and value pair.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterGroup` (Condition, Code) VALUES (1, 'FG_NIS2_003');
                ");

            // Adding an accepted value means adding one more row here. All five rows repeat the
            // subselect on FG_NIS2_003, so renaming the group code means editing each of them.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_003'), 1072, 4, 'Contractor', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_003'), 1072, 4, 'Vendor', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_003'), 1072, 4, 'External', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_003'), 1332, 4, 'Contractor', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_003'), 1332, 4, 'External', NULL);
                ");

            // This links form 3 to its group once all of the group's criteria exist.
            migrationBuilder.Sql(@"
                UPDATE `ReportForms` SET FilterGroupId = (SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_003') WHERE Code = 'RF_NIS2_003';
                ");

            // Report Form 4: Orphaned Accounts
            migrationBuilder.Sql(@"
                INSERT INTO `ReportForms` (Name, ReportType, Description, DisplayAttributes, SubGroupID, IsFavorite, LastUsed, IsBuiltInReportForm, FilterGroupId, Code) 
                VALUES ('NIS2 - Orphaned Accounts', 1, 'Identifies accounts without manager or with disabled manager for NIS2 compliance', '1180,1181,753,1182,1132,756,945,994,1375', 5, 0, NULL, 1, NULL, 'RF_NIS2_004');
                ");

            // This group holds a single criterion, so it uses Condition 0, as forms 1 and 6 do.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterGroup` (Condition, Code) VALUES (0, 'FG_NIS2_004');
                ");

            // The empty Value again accompanies Operation 2.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_004'), 1132, 2, '', NULL);
                ");

            // This links form 4 to its one-criterion group.
            migrationBuilder.Sql(@"
                UPDATE `ReportForms` SET FilterGroupId = (SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_004') WHERE Code = 'RF_NIS2_004';
                ");

            // Report Form 5: Privileged Security Groups
            migrationBuilder.Sql(@"
                INSERT INTO `ReportForms` (Name, ReportType, Description, DisplayAttributes, SubGroupID, IsFavorite, LastUsed, IsBuiltInReportForm, FilterGroupId, Code) 
                VALUES ('NIS2 - Privileged Security Groups', 4, 'Lists all security groups with administrative privileges for access control compliance', '826,836,839,1099,828,825,832,1127,1128', 5, 0, NULL, 1, NULL, 'RF_NIS2_005');
                ");

            // Form 5 is one of the two forms with ReportType 4. Its group combines five criteria
            // under Condition 1.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterGroup` (Condition, Code) VALUES (1, 'FG_NIS2_005');
                ");

            // Each of the four values for field 775 keeps the trailing comma after the CN= part,
            // so the stored text ends with that comma. Field 826 gets one shorter value of its
            // own.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_005'), 826, 4, 'Admin', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_005'), 775, 4, 'CN=Administrators,', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_005'), 775, 4, 'CN=Domain Admins,', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_005'), 775, 4, 'CN=Enterprise Admins,', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_005'), 775, 4, 'CN=Schema Admins,', NULL);
                ");

            // This links form 5 to its five-criteria group.
            migrationBuilder.Sql(@"
                UPDATE `ReportForms` SET FilterGroupId = (SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_005') WHERE Code = 'RF_NIS2_005';
                ");

            // Report Form 6: Users with Excessive Group Memberships
            migrationBuilder.Sql(@"
                INSERT INTO `ReportForms` (Name, ReportType, Description, DisplayAttributes, SubGroupID, IsFavorite, LastUsed, IsBuiltInReportForm, FilterGroupId, Code) 
                VALUES ('NIS2 - Users with Excessive Group Memberships', 1, 'Identifies users with more than 50 group memberships for access accumulation review', '1180,1181,753,1182,1237,779,756,945,994', 5, 0, NULL, 1, NULL, 'RF_NIS2_006');
                ");

            // This is a single-criterion group with Condition 0.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterGroup` (Condition, Code) VALUES (0, 'FG_NIS2_006');
                ");

            // This uses Operation 21, the same operation as form 1, but with the value '50' where
            // form 1 has '0'.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_006'), 1237, 21, '50', NULL);
                ");

            // This links form 6 to its group.
            migrationBuilder.Sql(@"
                UPDATE `ReportForms` SET FilterGroupId = (SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_006') WHERE Code = 'RF_NIS2_006';
                ");

            // Report Form 7: Service Accounts Audit
            migrationBuilder.Sql(@"
                INSERT INTO `ReportForms` (Name, ReportType, Description, DisplayAttributes, SubGroupID, IsFavorite, LastUsed, IsBuiltInReportForm, FilterGroupId, Code) 
                VALUES ('NIS2 - Service Accounts Audit', 1, 'Lists all service accounts for NIS2 technical security measures compliance', '1180,1181,753,1182,773,1011,994,756,945,1375', 5, 0, NULL, 1, NULL, 'RF_NIS2_007');
                ");

            // The group holds four criteria on three different fields.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterGroup` (Condition, Code) VALUES (1, 'FG_NIS2_007');
                ");

            // Field 753 is also the third entry of every user form's display list. Field 1072 is
            // paired here with Operation 0, while form 3 pairs the same field with Operation 4.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_007'), 753, 6, 'svc', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_007'), 753, 6, 'service', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_007'), 773, 4, 'service account', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_007'), 1072, 0, 'Service Account', NULL);
                ");

            // This links form 7 to its group.
            migrationBuilder.Sql(@"
                UPDATE `ReportForms` SET FilterGroupId = (SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_007') WHERE Code = 'RF_NIS2_007';
                ");

            // Report Form 8: Password Policy Non-Compliance
            migrationBuilder.Sql(@"
                INSERT INTO `ReportForms` (Name, ReportType, Description, DisplayAttributes, SubGroupID, IsFavorite, LastUsed, IsBuiltInReportForm, FilterGroupId, Code) 
                VALUES ('NIS2 - Password Policy Non-Compliance', 1, 'Identifies accounts not meeting password policy requirements for NIS2 compliance', '1180,1181,753,1182,755,1011,1022,1000,1004,994', 5, 0, NULL, 1, NULL, 'RF_NIS2_008');
                ");

            // The group holds four criteria under Condition 1.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterGroup` (Condition, Code) VALUES (1, 'FG_NIS2_008');
                ");

            // Three rows share Operation 19 and the text 'TRUE', a string literal rather than the
            // 0 and 1 written for the boolean columns. The fourth row reuses the semicolon shape
            // from form 2, with 180.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_008'), 1011, 19, 'TRUE', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_008'), 1000, 19, 'TRUE', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_008'), 1004, 19, 'TRUE', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_008'), 755, 33, '180;BEFORE', NULL);
                ");

            // This links form 8 to its group.
            migrationBuilder.Sql(@"
                UPDATE `ReportForms` SET FilterGroupId = (SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_008') WHERE Code = 'RF_NIS2_008';
                ");

            // Report Form 9: Computer Accounts Inactive
            migrationBuilder.Sql(@"
                INSERT INTO `ReportForms` (Name, ReportType, Description, DisplayAttributes, SubGroupID, IsFavorite, LastUsed, IsBuiltInReportForm, FilterGroupId, Code) 
                VALUES ('NIS2 - Computer Accounts Inactive (90+ days)', 2, 'Identifies computer accounts inactive for 90+ days for NIS2 compliance review', '819,787,818,960,799,1233,1376,794,995', 5, 0, NULL, 1, NULL, 'RF_NIS2_009');
                ");

            // Form 9 uses ReportType 2 and mirrors form 2's layout: one semicolon-valued criterion
            // plus one empty-valued Operation 2 criterion, on other field ids.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterGroup` (Condition, Code) VALUES (1, 'FG_NIS2_009');
                ");

            // This has the same two-row shape as form 2, with 1376 and 794 in place of 1375 and
            // 758.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_009'), 1376, 33, '90;BEFORE', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_009'), 794, 2, '', NULL);
                ");

            // This links form 9 to its group.
            migrationBuilder.Sql(@"
                UPDATE `ReportForms` SET FilterGroupId = (SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_009') WHERE Code = 'RF_NIS2_009';
                ");

            // Report Form 10: Administrative Groups Review
            migrationBuilder.Sql(@"
                INSERT INTO `ReportForms` (Name, ReportType, Description, DisplayAttributes, SubGroupID, IsFavorite, LastUsed, IsBuiltInReportForm, FilterGroupId, Code) 
                VALUES ('NIS2 - Administrative Groups Review', 4, 'Lists membership of all administrative groups for quarterly NIS2 access review', '826,836,839,1099,828,1128,1127,825,832', 5, 0, NULL, 1, NULL, 'RF_NIS2_010');
                ");

            // The root group of form 10 gets no field criteria of its own. Its only row, added
            // below, points at the sub group.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterGroup` (Condition, Code) VALUES (0, 'FG_NIS2_010');
                ");

            // The order inside this call matters. The sub group is inserted first so that its
            // seven criteria and the parent's link row can all resolve FG_NIS2_010_SUB by
            // subselect. The link row leaves FieldId NULL, which the optional Field relation
            // allows, and sets SubFilterGroupId. The unique index on that column lets a group sit
            // under at most one criterion.
            migrationBuilder.Sql(@"
                INSERT INTO `FilterGroup` (Condition, Code) VALUES (1, 'FG_NIS2_010_SUB');
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_010_SUB'), 826, 0, 'Domain Admins', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_010_SUB'), 826, 0, 'Enterprise Admins', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_010_SUB'), 826, 0, 'Schema Admins', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_010_SUB'), 826, 0, 'Administrators', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_010_SUB'), 826, 0, 'Account Operators', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_010_SUB'), 826, 0, 'Backup Operators', NULL);
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_010_SUB'), 826, 0, 'Server Operators', NULL);
                
                INSERT INTO `FilterCriteria` (FilterGroupId, FieldId, Operation, Value, SubFilterGroupId) VALUES((SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_010'), NULL, -1, '', (SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_010_SUB'));
                ");

            // Only the root group is linked to the form. The sub group is reached through the link
            // criterion, not from ReportForms.
            migrationBuilder.Sql(@"
                UPDATE `ReportForms` SET FilterGroupId = (SELECT f.Id FROM FilterGroup f where f.Code='FG_NIS2_010') WHERE Code = 'RF_NIS2_010';
                ");
        }

        /// <summary>
        /// Forms are deleted first, so that no ReportForms row still refers to a group when the
        /// groups go. With foreign keys enforced, the model's cascades also remove generated
        /// reports and tasks built on these forms, and the history of those tasks.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // In LIKE the underscore matches any single character, so any form whose code fits
            // this pattern is removed, including ones added later under the same prefix.
            migrationBuilder.Sql("DELETE FROM ReportForms WHERE Code LIKE 'RF_NIS2_%'");
            // Criteria go before groups because this subselect finds them through the groups'
            // codes. It also drops form 10's link row, so nothing still refers to FG_NIS2_010_SUB
            // through SubFilterGroupId.
            migrationBuilder.Sql("DELETE FROM FilterCriteria WHERE FilterGroupId IN (SELECT Id FROM FilterGroup WHERE Code LIKE 'FG_NIS2_%')");
            // The pattern also matches FG_NIS2_010_SUB, so the nested group is removed along with
            // the root groups.
            migrationBuilder.Sql("DELETE FROM FilterGroup WHERE Code LIKE 'FG_NIS2_%'");
        }
    }
}
