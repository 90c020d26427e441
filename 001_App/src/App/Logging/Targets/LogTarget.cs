/*
 * Holds one log target's title, category name, owning logger and two LogLevel settings. The two
 * settings can be changed through setters, while the rest is fixed at construction. The alias
 * binds LogLevel to the engine logger's nested enum, while the logger field is typed as
 * App.Logging.Logger.
 */
using LogLevel = App.Logging.Engine.Logger.LogLevel;

namespace App.Logging.Targets
{
	public class LogTarget
	{
		private readonly string title;

		private readonly string category;

		/// <summary>
		/// formatter and fallbackFormatter are independent of each other; nothing in this class
		/// links one to the other.
		/// </summary>
		private LogLevel formatter;

		private LogLevel fallbackFormatter;

		private readonly Logger logger;

		/// <summary>
		/// The title names the target within its category; both levels start at Information.
		/// </summary>
		public LogTarget(string title, string category, Logger logger, LogLevel formatter = LogLevel.Information, LogLevel fallbackFormatter = LogLevel.Information)
		{
			this.title = title;
			this.category = category;
			this.logger = logger;
			this.formatter = formatter;
			this.fallbackFormatter = fallbackFormatter;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public Logger GetLogger()
		{
			return logger;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public string GetTitle()
		{
			return title;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public string GetCategory()
		{
			return category;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public LogLevel GetFormatter()
		{
			return formatter;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetFormatter(LogLevel A_1)
		{
			// The setter does no range check, so any LogLevel value, including one cast from an
			// integer, is stored as given.
			formatter = A_1;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public LogLevel GetFallbackFormatter()
		{
			return fallbackFormatter;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetFallbackFormatter(LogLevel A_1)
		{
			fallbackFormatter = A_1;
		}
	}
}
