using System;
using ADFastReporter.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ADFastReporter.Migrations
{
    [DbContext(typeof(SQLiteDbContext))]
    [Migration("20250528140514_AddNIS2ReportTemplates")]
    partial class AddNIS2ReportTemplates
    {
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder.HasAnnotation("ProductVersion", "8.0.10");

            modelBuilder.Entity("ADFastReporter.Models.Connection", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Container")
                        .HasColumnType("TEXT");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<bool>("SavePass")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SearchLevel")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(2);

                    b.Property<string>("Server")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<bool>("UseAsDefault")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("UseCurrentDomain")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("UseCurrentUser")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Username")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.ToTable("Connections");
                });

            modelBuilder.Entity("ADFastReporter.Models.DomainControllerItem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("ConnectionId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("ConnectionId");

                    b.ToTable("DomainControllerItem");
                });

            modelBuilder.Entity("ADFastReporter.Models.FilterCriteria", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasColumnOrder(0);

                    b.Property<int?>("FieldId")
                        .HasColumnType("INTEGER")
                        .HasColumnOrder(2);

                    b.Property<int>("FilterGroupId")
                        .HasColumnType("INTEGER")
                        .HasColumnOrder(1);

                    b.Property<int>("Operation")
                        .HasColumnType("INTEGER")
                        .HasColumnOrder(3);

                    b.Property<int?>("SubFilterGroupId")
                        .HasColumnType("INTEGER")
                        .HasColumnOrder(5);

                    b.Property<string>("Value")
                        .HasColumnType("TEXT")
                        .HasColumnOrder(4);

                    b.HasKey("Id");

                    b.HasIndex("FieldId");

                    b.HasIndex("FilterGroupId");

                    b.HasIndex("SubFilterGroupId")
                        .IsUnique();

                    b.ToTable("FilterCriteria");
                });

            modelBuilder.Entity("ADFastReporter.Models.FilterGroup", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Code")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("Condition")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.ToTable("FilterGroup");
                });

            modelBuilder.Entity("ADFastReporter.Models.Report", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("ConnectionId")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("Created")
                        .HasColumnType("TEXT");

                    b.Property<string>("CreatedBy")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("Errors")
                        .HasColumnType("TEXT");

                    b.Property<string>("FilterDesc")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("Notes")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("RecordCount")
                        .HasColumnType("INTEGER");

                    b.Property<int>("ReportFormId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Values")
                        .IsRequired()
                        .HasColumnType("BLOB")
                        .HasColumnName("Values");

                    b.HasKey("Id");

                    b.HasIndex("ConnectionId");

                    b.HasIndex("ReportFormId");

                    b.ToTable("GeneratedReports");
                });

            modelBuilder.Entity("ADFastReporter.Models.ReportFields.BaseReportField", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("DataType")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("DisplayName")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("FieldCategory")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<bool>("NoFilter")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("OneDC")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("ProOnly")
                        .HasColumnType("INTEGER");

                    b.Property<int>("ReportType")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("UseGC")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.ToTable("Fields");
                });

            modelBuilder.Entity("ADFastReporter.Models.ReportForm", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Code")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("DisplayAttributes")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int?>("FilterGroupId")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsBuiltInReportForm")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsFavorite")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("LastUsed")
                        .HasColumnType("TEXT");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("ReportType")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SubGroupID")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("FilterGroupId");

                    b.ToTable("ReportForms");
                });

            modelBuilder.Entity("ADFastReporter.Models.TaskDefinition", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("ConnectionId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("DisplayAttributes")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("EmailBody")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("EmailCC")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("EmailFormat")
                        .HasColumnType("INTEGER");

                    b.Property<string>("EmailSubject")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("EmailTo")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<bool>("EnableDebugLogging")
                        .HasColumnType("INTEGER");

                    b.Property<int>("ExportFormat")
                        .HasColumnType("INTEGER");

                    b.Property<string>("ExportPath")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<bool>("ExportToFile")
                        .HasColumnType("INTEGER");

                    b.Property<string>("FileNameMask")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("ReportFormId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("RunAsUsername")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<bool>("SaveInDB")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("SendEmail")
                        .HasColumnType("INTEGER");

                    b.Property<int>("UserMode")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("ConnectionId");

                    b.HasIndex("ReportFormId");

                    b.ToTable("Tasks");
                });

            modelBuilder.Entity("ADFastReporter.Models.TaskHistoryItem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("ADUsername")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("AccountsFound")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("DateTime")
                        .HasColumnType("TEXT");

                    b.Property<string>("Errors")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("MachineName")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("TaskDefinitionId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Username")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("TaskDefinitionId");

                    b.ToTable("TaskHistory");
                });

            modelBuilder.Entity("ADFastReporter.Models.UserSetting", b =>
                {
                    b.Property<int>("Id")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Value")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.ToTable("UserSettings");
                });

            modelBuilder.Entity("ADFastReporter.Models.DomainControllerItem", b =>
                {
                    b.HasOne("ADFastReporter.Models.Connection", null)
                        .WithMany("DomainControllers")
                        .HasForeignKey("ConnectionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("ADFastReporter.Models.FilterCriteria", b =>
                {
                    b.HasOne("ADFastReporter.Models.ReportFields.BaseReportField", "Field")
                        .WithMany()
                        .HasForeignKey("FieldId");

                    b.HasOne("ADFastReporter.Models.FilterGroup", "ParentFilterGroup")
                        .WithMany("Criterias")
                        .HasForeignKey("FilterGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ADFastReporter.Models.FilterGroup", "SubFilterGroup")
                        .WithOne("ParentFilterCriteria")
                        .HasForeignKey("ADFastReporter.Models.FilterCriteria", "SubFilterGroupId");

                    b.Navigation("Field");

                    b.Navigation("ParentFilterGroup");

                    b.Navigation("SubFilterGroup");
                });

            modelBuilder.Entity("ADFastReporter.Models.Report", b =>
                {
                    b.HasOne("ADFastReporter.Models.Connection", "Connection")
                        .WithMany()
                        .HasForeignKey("ConnectionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ADFastReporter.Models.ReportForm", "ReportForm")
                        .WithMany()
                        .HasForeignKey("ReportFormId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Connection");

                    b.Navigation("ReportForm");
                });

            modelBuilder.Entity("ADFastReporter.Models.ReportForm", b =>
                {
                    b.HasOne("ADFastReporter.Models.FilterGroup", "RootFilterGroup")
                        .WithMany()
                        .HasForeignKey("FilterGroupId");

                    b.Navigation("RootFilterGroup");
                });

            modelBuilder.Entity("ADFastReporter.Models.TaskDefinition", b =>
                {
                    b.HasOne("ADFastReporter.Models.Connection", "Connection")
                        .WithMany()
                        .HasForeignKey("ConnectionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ADFastReporter.Models.ReportForm", "ReportForm")
                        .WithMany()
                        .HasForeignKey("ReportFormId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Connection");

                    b.Navigation("ReportForm");
                });

            modelBuilder.Entity("ADFastReporter.Models.TaskHistoryItem", b =>
                {
                    b.HasOne("ADFastReporter.Models.TaskDefinition", "TaskDefinition")
                        .WithMany()
                        .HasForeignKey("TaskDefinitionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("TaskDefinition");
                });

            modelBuilder.Entity("ADFastReporter.Models.Connection", b =>
                {
                    b.Navigation("DomainControllers");
                });

            modelBuilder.Entity("ADFastReporter.Models.FilterGroup", b =>
                {
                    b.Navigation("Criterias");

                    b.Navigation("ParentFilterCriteria")
                        .IsRequired();
                });
        }
    }
}
