/*
 * Maps telemetry task DTOs to FK.TelemetryTasks, with Id as the key and one column for each
 * property.
 */
using PrilaDex.FK.Api.Interfaces.DTO;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
	/// <summary>
	/// Klasa mapująca obiekty TelemetryTaskDTO na tabelę TelemetryTasks
	/// </summary>
	public class TelemetryTaskMap : EntityTypeConfiguration<TelemetryTaskDTO>
	{
		/// <summary>
		/// Konstruktor klasy mapującej.
		/// </summary>
		public TelemetryTaskMap()
		{
			ToTable("TelemetryTasks", "FK");
			HasKey(c => c.Id);
			// nameof ties each column name to its property name, so renaming a property in
			// TelemetryTaskDTO also changes the column Entity Framework expects, and the table
			// must be changed to match.
			Property(c => c.TaskName).HasColumnName(nameof(TelemetryTaskDTO.TaskName));
			Property(c => c.TelemetryTrackName).HasColumnName(nameof(TelemetryTaskDTO.TelemetryTrackName));
			Property(c => c.ExecutionIntervalDays).HasColumnName(nameof(TelemetryTaskDTO.ExecutionIntervalDays));
			Property(c => c.TaskType).HasColumnName(nameof(TelemetryTaskDTO.TaskType));
			Property(c => c.TaskData).HasColumnName(nameof(TelemetryTaskDTO.TaskData));
			Property(c => c.ExecutionDate).HasColumnName(nameof(TelemetryTaskDTO.ExecutionDate));
			Property(c => c.ExecutionCount).HasColumnName(nameof(TelemetryTaskDTO.ExecutionCount));
		}
	}
}
