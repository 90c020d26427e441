/*
 * Immutable value holding a number, a label and a creation time, all set once in the constructor
 * and read through getter methods.
 */
using System;

namespace Records
{
	public readonly struct LogEntry
	{
		private readonly int number;

		private readonly string label;

		private readonly DateTime created;

		public LogEntry(int number, string label, DateTime created)
		{
			this.number = number;
			this.label = label;
			this.created = created;
		}

		public int GetNumber()
		{
			return number;
		}

		public string GetLabel()
		{
			return label;
		}

		public DateTime GetCreated()
		{
			return created;
		}
	}
}
