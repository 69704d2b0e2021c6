/*
 * Describes a scheduled job: name, execution time text, log event id, the executable path and
 * arguments to run, an optional internal job id, repetition limits and counters, and the times of
 * the last and an extra run. Every property is a plain field-backed get/set pair.
 */
using System;

namespace ERP.Database.Views
{
    public class CronJobItem : BaseViewItem
    {
		private int _id;
		private string _name;
		/// <summary>
		/// Kept as text; nothing in this class parses or validates it.
		/// </summary>
		private string _executionTime;
		private int _logEventId;
		private string _executablePath;
		private string _executableArguments;
		private int? _internalCronJobId;
		private int _maxRepetitions;
		/// <summary>
		/// Stored separately from MaxRepetitions; this class does not compare or update the two.
		/// </summary>
		private int _executedRepetitions;
		private DateTime? _lastRun;
		private DateTime? _extraRun;

		public override int Id
		{
			get => _id;
			set => _id = value;
		}
		public string Name
		{
			get => _name;
			set => _name = value;
		}
		public string ExecutionTime
		{
			get => _executionTime;
			set => _executionTime = value;
		}
		public int LogEventId
		{
			get => _logEventId;
			set => _logEventId = value;
		}
		public string ExecutablePath
		{
			get => _executablePath;
			set => _executablePath = value;
		}
		public string ExecutableArguments
		{
			get => _executableArguments;
			set => _executableArguments = value;
		}
		public int? InternalCronJobId
		{
			get => _internalCronJobId;
			set => _internalCronJobId = value;
		}
		public int MaxRepetitions
		{
			get => _maxRepetitions;
			set => _maxRepetitions = value;
		}
		public int ExecutedRepetitions
		{
			get => _executedRepetitions;
			set => _executedRepetitions = value;
		}
		public DateTime? LastRun
		{
			get => _lastRun;
			set => _lastRun = value;
		}
		public DateTime? ExtraRun
		{
			get => _extraRun;
			set => _extraRun = value;
		}
	}
}
