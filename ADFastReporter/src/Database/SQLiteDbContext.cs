/*
 * Defines the Entity Framework Core model for the application's SQLite database, with one set per
 * stored entity and mapping rules applied in OnModelCreating. Report rows keep their Values list
 * as JSON text written with a custom dictionary converter. A value comparer built on the same JSON
 * lets change tracking notice edits made inside that list. A derived context shares the model but
 * throws from SaveChanges, and a design-time factory builds the context against a fixed SQLite
 * file for EF Core tooling such as migrations.
 */
using ADFastReporter.Converters;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.Diagnostics.CodeAnalysis;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.DirectoryServices;
using System.Text.Json;

namespace ADFastReporter.Database
{
    public class SQLiteDbContext : DbContext
    {
        public DbSet<BaseReportField> Fields { get; set; } = null!;
        public DbSet<ReportForm> ReportForms { get; set; } = null!;
        public DbSet<Connection> Connections { get; set; } = null!;
        public DbSet<UserSetting> UserSettings { get; set; } = null!;
        public DbSet<FilterGroup> FilterGroup { get; set; } = null!;
        public DbSet<Report> GeneratedReports { get; set; } = null!;
        public DbSet<TaskDefinition> Tasks { get; set; } = null!;
        public DbSet<TaskHistoryItem> TaskHistory { get; set; } = null!;
        public DbSet<NIS2Event> NIS2Events { get; set; } = null!;

        public SQLiteDbContext([NotNull] DbContextOptions<SQLiteDbContext> options) : base(options) { }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Column order only sets the layout of the FilterCriteria table when migrations create
            // it; it does not change how properties map to columns.
            modelBuilder.Entity<FilterCriteria>().Property(p => p.Id).HasColumnOrder(0);
            modelBuilder.Entity<FilterCriteria>().Property(p => p.FilterGroupId).HasColumnOrder(1);
            modelBuilder.Entity<FilterCriteria>().Property(p => p.FieldId).HasColumnOrder(2);
            modelBuilder.Entity<FilterCriteria>().Property(p => p.Operation).HasColumnOrder(3);
            modelBuilder.Entity<FilterCriteria>().Property(p => p.Value).HasColumnOrder(4);
            modelBuilder.Entity<FilterCriteria>().Property(p => p.SubFilterGroupId).HasColumnOrder(5);

            // Configure JSON serialization options
            var jsonOptions = new JsonSerializerOptions
            {
                Converters = { new DictionaryIntObjectJsonConverter() }
            };

            // NIS2 Event entity configuration
            modelBuilder.Entity<NIS2Event>(entity =>
            {
                entity.HasKey(e => e.Id);
                entity.Property(e => e.EventType).IsRequired().HasMaxLength(100);
                entity.Property(e => e.Description).HasMaxLength(500);
                entity.Property(e => e.UserAccount).HasMaxLength(100);
                entity.Property(e => e.AffectedObject).HasMaxLength(200);
                // These three indexes serve queries that filter or sort events by time,
                // notification need or category.
                entity.HasIndex(e => e.Timestamp);
                entity.HasIndex(e => e.RequiresNotification);
                entity.HasIndex(e => e.Category);
            });

            // Report entity configuration
            modelBuilder.Entity<Report>(entity =>
            {
                // Values is stored as a JSON string produced with jsonOptions, so the int keys go
                // through DictionaryIntObjectJsonConverter both ways. The comparer treats two
                // lists as equal when their JSON text matches, hashes that text, and snapshots by
                // a serialize-then-deserialize round trip. That gives a deep copy, so adding a row
                // to the list in place is still detected and saved.
                entity.Property(x => x.Values)
                    .HasColumnName("Values")
                    .HasColumnType("BLOB")
                    .HasConversion(
                        v => JsonSerializer.Serialize(v, jsonOptions),
                        s => JsonSerializer.Deserialize<List<Dictionary<int, object>>>(s, jsonOptions)!,
                        new ValueComparer<List<Dictionary<int, object>>>(
                            (a, b) => JsonSerializer.Serialize(a, jsonOptions) == JsonSerializer.Serialize(b, jsonOptions),
                            v => JsonSerializer.Serialize(v, jsonOptions).GetHashCode(),
                            v => JsonSerializer.Deserialize<List<Dictionary<int, object>>>(JsonSerializer.Serialize(v, jsonOptions), jsonOptions)!)
                    );
                
                // Both enums are written as their member names rather than numbers, so renaming a
                // member leaves existing rows with a name that no longer maps back.
                entity.Property(e => e.NIS2Category).HasConversion<string>();
                entity.Property(e => e.NIS2Severity).HasConversion<string>();
                entity.Property(e => e.Errors).IsRequired(false);
            });

            // Report.Errors (above) and UserSetting.Value stay optional as the shipped migrations
            // made them; their generated properties would otherwise make them required.
            modelBuilder.Entity<UserSetting>().Property(e => e.Value).IsRequired(false);

            //so we dont need to fill them every time we load the report
            modelBuilder.Entity<FilterCriteria>().Ignore(x => x.SaveValidationError);

            // Connections saved without a search level get Subtree from the database default.
            // Subtree is the sentinel (and the property's initial value), so Base is stored as set.
            modelBuilder.Entity<Connection>().Property(b => b.SearchLevel).HasDefaultValue(SearchScope.Subtree).HasSentinel(SearchScope.Subtree);
        }
    }

    public class ReadonlySQLiteDBContext : SQLiteDbContext
    {
        public ReadonlySQLiteDBContext([NotNull] DbContextOptions<SQLiteDbContext> options) : base(options) { }

        /// <summary>
        /// Calling SaveChanges on this context throws instead of writing tracked changes to the
        /// database.
        /// </summary>
        public override int SaveChanges() => throw new InvalidOperationException("This context is read-only.");
    }

    internal class SQLiteDbContextFactory : IDesignTimeDbContextFactory<SQLiteDbContext>
    {
        public SQLiteDbContext CreateDbContext(string[] args)
        {
            // The relative Data Source is resolved against the working directory of the tool that
            // creates the context.
            var options = new DbContextOptionsBuilder<SQLiteDbContext>()
            .UseSqlite("Data Source=ADFastReporter.db")
            .Options;

            return new SQLiteDbContext(options);
        }
    }
}
