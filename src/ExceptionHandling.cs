using System;
using System.Text;
using System.Collections.Generic;

namespace GarnoRen.Utils
{
    /// <summary>Exception handling helpers.</summary>
    public static class ExceptionHandling
    {
        /// <summary>Builds a readable exception chain (with inner exceptions and stacktraces) from the specified exception.</summary>
        /// <param name="ex">The exception where the chain has to start.</param>
        public static string ConstructFullExceptionChainString(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            ConstructFullExceptionChainString(ex, sb, true);
            return sb.ToString();
        }

        /// <summary>Builds a readable full exception chain (with inner exceptions, but without stacktraces) from the specified exception.</summary>
        /// <param name="ex">The exception where the chain has to start.</param>
        public static string ConstructExceptionChainString(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            ConstructFullExceptionChainString(ex, sb, false);
            return sb.ToString();
        }

        /// <summary>Builds a readable exception chain (with inner exceptions and, optionally, stacktraces) from the specified exception.</summary>
        /// <param name="ex">The exception where the chain has to start.</param>
        /// <param name="includeStackTrace">Determines, if stacktraces should be included in the exception chain string.</param>
        public static string ConstructFullExceptionChainString(Exception ex, bool includeStackTrace)
        {
            StringBuilder sb = new StringBuilder();
            ConstructFullExceptionChainString(ex, sb, includeStackTrace);
            return sb.ToString();
        }

        /// <summary>Builds a readable full exception chain (with inner exceptions and stacktraces) from the specified exceptions.</summary>
        /// <param name="exs">The exception where the chain has to start.</param>
        public static string ConstructFullExceptionChainString(IEnumerable<Exception> exs)
        {
            StringBuilder sb = new StringBuilder();
            // Each chain is followed by a line break; a null entry adds only that line break, and
            // an empty sequence gives an empty string.
            foreach (Exception ex in exs)
            {
                ConstructFullExceptionChainString(ex, sb, true);
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>Builds a readable exception chain (with inner exceptions, but without stacktraces) from the specified exceptions.</summary>
        /// <param name="exs">The exceptions where the exception chains have to start.</param>
        public static string ConstructExceptionChainString(IEnumerable<Exception> exs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Exception ex in exs)
            {
                ConstructFullExceptionChainString(ex, sb, false);
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>Builds a readable exception chain (with inner exceptions and stacktraces) from the specified exception into a stringbuilder.</summary>
        /// <param name="ex">The exception where the chain has to start.</param>
        /// <param name="sb">The stringbuilder where the exception string has to be stored.</param>
        public static void ConstructFullExceptionChainString(Exception ex, StringBuilder sb)
        {
            ConstructFullExceptionChainString(ex, sb, true);
        }

        /// <summary>Builds a readable exception chain (with inner exceptions and, optionally, stacktraces) from the specified exception int a stringbuilder.</summary>
        /// <param name="ex">The exception where the chain has to start.</param>
        /// <param name="sb">The stringbuilder where the exception string has to be stored.</param>
        /// <param name="includeStackTrace">Determines, if stacktraces should be included in the exception chain string.</param>
        public static void ConstructFullExceptionChainString(Exception ex, StringBuilder sb, bool includeStackTrace)
        {
            // A null exception appends nothing, so the string-returning overloads give an empty
            // string for it.
            if (ex != null)
            {
                AppendExcpetionDetails(ex, sb, includeStackTrace, 1);
                if (ex.InnerException != null)
                {
                    // The first inner exception starts at level 1, so the outermost message is the
                    // only line without indentation.
                    BuildExceptionChain(ex.InnerException, sb, 1, includeStackTrace);  
                }
            }
        }

        private static void BuildExceptionChain(Exception ex, StringBuilder sb, int levelDeep, bool includeStackTrace)
        {
            // With stack traces on, the previous entry already ends with a line break, so this
            // leaves one blank line before each "Caused by:" line.
            sb.AppendLine();

            // One tab per nesting level, e.g. the inner exception of the inner exception gets two
            // tabs.
            for (int i = 0; i < levelDeep; i++)
            {
                sb.AppendFormat("\t");
            }

            sb.Append("Caused by: ");
            // Only the "Caused by:" line is indented; further message lines and stack trace lines
            // start at column zero.
            AppendExcpetionDetails(ex, sb, includeStackTrace, levelDeep);

            if (ex.InnerException != null)
            {
                // Recurses once per inner exception until InnerException is null, raising the
                // indentation by one each time.
                BuildExceptionChain(ex.InnerException, sb, levelDeep + 1, includeStackTrace);
            }
        }

        private static void AppendExcpetionDetails(Exception ex, StringBuilder sb, bool includeStackTrace, int curLevelDeep)
        {
            sb.Append(ex.Message);

            if (includeStackTrace)
            {
                sb.AppendLine();
                // Exception.StackTrace is null for an exception that was never thrown; AppendLine
                // then adds only the line break, so no text is printed for it.
                sb.AppendLine(ex.StackTrace);
            }
        }
    }
}
