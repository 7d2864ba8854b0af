using System;

namespace GarnoRen.Utils.Example
{
    /// <summary>Shows an exception chain without and with stacktraces.</summary>
    public static class Program
    {
        /// <summary>Throws an exception wrapped in another, catches it and prints its chain.</summary>
        public static void Main()
        {
            try
            {
                try
                {
                    // "forty-two" contains no digits, so this always throws a FormatException.
                    int.Parse("forty-two");
                }
                catch (FormatException inner)
                {
                    // Passing the caught exception as the cause gives the printed chain a second
                    // level.
                    throw new InvalidOperationException("Could not read the port setting.", inner);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ExceptionHandling.ConstructExceptionChainString(ex));
                Console.WriteLine();
                // Same chain again, this time with each level's stacktrace.
                Console.WriteLine(ExceptionHandling.ConstructFullExceptionChainString(ex));
            }
        }
    }
}
