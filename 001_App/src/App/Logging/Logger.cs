/*
 * Base for named logging categories. Each category holds a name, two output modes for file and
 * console writing, and a list of targets. The name comes either from the protected constructor's
 * argument or, in the parameterless constructor, from the runtime type, so a subclass is named
 * after itself. CreateTarget builds a LogTarget that carries this category's name and a reference
 * back to it, then registers the target; AddTarget registers one built elsewhere. Both modes start
 * at Never until they are set through the properties.
 */
using System;
using System.Collections.Generic;
using App.Logging.Targets;

namespace App.Logging
{
    public abstract partial class Logger
    {
        private readonly string name;

        private OutputMode allowWriteToFile;

        private OutputMode allowWriteToConsole;

        private readonly List<LogTarget> targets;

        protected Logger(string source)
        {
            name = source;
            allowWriteToFile = OutputMode.Never;
            allowWriteToConsole = OutputMode.Never;
            targets = new List<LogTarget>();
        }

        /// <summary>
        /// A category is named after its class.
        /// </summary>
        protected Logger()
            : this(null)
        {
            // This runs after the chained constructor has set name to null and replaces it with
            // the concrete subclass's name, so a subclass Foo gets "Foo".
            name = GetType().Name;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public string GetName()
        {
            return name;
        }

        public OutputMode AllowWriteToFile
        {
            get
            {
                return allowWriteToFile;
            }
            set
            {
                allowWriteToFile = value;
            }
        }

        public OutputMode AllowWriteToConsole
        {
            get
            {
                return allowWriteToConsole;
            }
            set
            {
                allowWriteToConsole = value;
            }
        }

        public void AddTarget(LogTarget target)
        {
            // There is no duplicate or null check, so the same target can be listed twice.
            targets.Add(target);
        }

        /// <summary>
        /// Creates a target of this category and adds it to the category's targets.
        /// </summary>
        protected LogTarget CreateTarget(string title)
        {
            LogTarget target = new LogTarget(title, name, this);
            AddTarget(target);
            return target;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public IEnumerable<LogTarget> GetTargets()
        {
            // The list itself is returned, not a copy, so targets added later are visible through
            // it.
            return targets;
        }

        public static string DescribeOutputMode(OutputMode allowWriteToConsole)
        {
            // Maps three of the modes to fixed labels; Default and any value outside the enum
            // throw ArgumentOutOfRangeException, which carries the offending value.
            switch (allowWriteToConsole)
            {
                case OutputMode.Never:
                    return "Never";
                case OutputMode.Overwrite:
                    return "jsv";
                case OutputMode.Always:
                    return "aga";
                default:
                    throw new ArgumentOutOfRangeException(nameof(allowWriteToConsole), allowWriteToConsole, null);
            }
        }

        /// <summary>
        /// Always writes every entry; Default writes the entries at least as severe as the
        /// target's level; Never and Overwrite write nothing.
        /// </summary>
        public enum OutputMode
        {
            Never,
            Overwrite,
            Always,
            Default
        }
    }
}
