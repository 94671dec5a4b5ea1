/*
 * Base for commands that are run through Execute and identified by a Name taken from the concrete
 * type's name.
 */
using System;

namespace Microsoft.Test.CommandLineParsing {
    public abstract class Command {
        public abstract void Execute();

        public virtual string Name {
            get {
                string name = GetType().Name;
                if (name.Contains("Command")) {
                    // Everything from the last "Command" onward is dropped, so "CopyCommand" gives
                    // "Copy".
                    return name.Remove(name.LastIndexOf("Command", StringComparison.Ordinal));
                }
                return name;
            }
        }
    }
}
