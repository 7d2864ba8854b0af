using System;
using System.Text;
using Xunit;

namespace GarnoRen.Utils.Tests
{
    /// <summary>Tests of the exception chain strings.</summary>
    public class ExceptionHandlingTests
    {
        private static readonly string NL = Environment.NewLine;
        /// <summary>
        /// Static initializers run in the order they are written, so Thrown must stay above Full,
        /// which reads its stacktraces.
        /// </summary>
        private static readonly Exception Thrown = Caught();
        private static readonly string Messages = "outer" + NL + "\tCaused by: inner";
        /// <summary>
        /// Each header line is followed by its stacktrace, levels are separated by an empty line,
        /// and the text ends with one line break.
        /// </summary>
        private static readonly string Full = "outer" + NL + Thrown.StackTrace + NL + NL + "\tCaused by: inner" + NL + Thrown.InnerException.StackTrace + NL;

        /// <summary>
        /// Both exceptions are really thrown so that their stacktraces get filled in.
        /// </summary>
        private static Exception Caught()
        {
            try
            {
                try
                {
                    throw new InvalidOperationException("inner");
                }
                catch (Exception inner)
                {
                    throw new ApplicationException("outer", inner);
                }
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        /// <summary>One exception as text, with or without stacktraces.</summary>
        [Fact]
        public void OneExceptionAsText()
        {
            Assert.Equal(Messages, ExceptionHandling.ConstructExceptionChainString(Thrown));
            Assert.Equal(Full, ExceptionHandling.ConstructFullExceptionChainString(Thrown));
            // Passing false gives the same text as the messages-only method.
            Assert.Equal(Messages, ExceptionHandling.ConstructFullExceptionChainString(Thrown, false));
            Assert.Equal(Full, ExceptionHandling.ConstructFullExceptionChainString(Thrown, true));
        }

        /// <summary>Several exceptions as one text, each chain followed by a line break; a never thrown exception has an empty stacktrace line.</summary>
        [Fact]
        public void SeveralExceptionsAsOneText()
        {
            Exception[] exs = { Thrown, new ArgumentException("second") };
            Assert.Equal(Messages + NL + "second" + NL, ExceptionHandling.ConstructExceptionChainString(exs));
            // An empty stacktrace still takes its own line, followed by the line break that closes
            // the chain.
            Assert.Equal(Full + NL + "second" + NL + NL + NL, ExceptionHandling.ConstructFullExceptionChainString(exs));
        }

        /// <summary>The chain is appended to the caller's stringbuilder, with stacktraces unless told otherwise.</summary>
        [Fact]
        public void ChainIntoCallersStringBuilder()
        {
            StringBuilder sb = new StringBuilder("log: ");
            ExceptionHandling.ConstructFullExceptionChainString(Thrown, sb);
            Assert.Equal("log: " + Full, sb.ToString());

            sb = new StringBuilder("log: ");
            ExceptionHandling.ConstructFullExceptionChainString(Thrown, sb, false);
            Assert.Equal("log: " + Messages, sb.ToString());
        }

        /// <summary>Each inner exception starts a new line, one tab deeper per level.</summary>
        [Fact]
        public void InnerExceptionsGoOneTabDeeperPerLevel()
        {
            Exception ex = new Exception("a", new Exception("b", new Exception("c")));
            Assert.Equal("a" + NL + "\tCaused by: b" + NL + "\t\tCaused by: c", ExceptionHandling.ConstructExceptionChainString(ex));
        }

        /// <summary>A null exception gives an empty text.</summary>
        [Fact]
        public void NullExceptionGivesEmptyText()
        {
            // The cast picks the single-exception overload, because a bare null would also match
            // the array overload.
            Assert.Equal("", ExceptionHandling.ConstructFullExceptionChainString((Exception)null));
        }
    }
}
