/*
 * Times a loop of factorial calls made directly on a local object, then again through a proxy
 * obtained from the platform's registry, and prints both elapsed times. Main registers the object,
 * looks up a proxy by the platform's local endpoint and the returned Guid, reads an iteration
 * count, and runs the same benchmark on each.
 */
using System;

using FENVIVIK.DRSS.Platform;

namespace FENVIVIK.PlatformBenchmarking
{
	public class MainDriver
	{
		private class WorkTest : MarshalByRefObject
		{
			public long Factorial( long X )
			{
				long s = 1;	// result
				// Multiplies while counting X down, so 4 gives 4, 12, 24; inputs of 1 or less
				// return 1.
				while( X > 1 )
					s *= (X--);
				return s;
			}
		}

		private MainDriver() {}

        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
                Platform platform = new Platform(50002);
                WorkTest workTest = new WorkTest();
                System.Guid obGuid = platform.StubSkeletonRegistry.RegisterActiveObject(
                    "wtReal", "An instance of WorkTest", null, workTest);
                WorkTest wt = (WorkTest)platform.StubSkeletonRegistry.GetActiveObjectProxy(
                    new PlatformHostedObjectAddress(platform.LocalEndPoint, obGuid), typeof(WorkTest));

                Console.Write("How many iterations? ");
                // Non-numeric input makes long.Parse throw, which the catch below reports.
                long lonIterations = long.Parse(Console.ReadLine());

                long nativeMS   = RunBenchmark(workTest, lonIterations);
                long drssMS     = RunBenchmark(wt, lonIterations);

                Console.WriteLine("Without DRSS: " + nativeMS + " milliseconds");
                Console.WriteLine("With DRSS: " + drssMS + " milliseconds\n");

                Console.Read();
            }
            catch(Exception ex)
            {
                Console.WriteLine("\n\nAn unexpected exception was encountered:\n\n" + ex.Message);
                Console.Read();
            }
        }

        private static long RunBenchmark(WorkTest wt, long lonIterations)
        {
            DateTime timeStart = DateTime.Now;
            // Iteration i computes i!, so each call's argument grows with the loop.
            for(long i = 0; i < lonIterations; i ++)
                wt.Factorial(i);
            DateTime timeEnd = DateTime.Now;
            TimeSpan ts = timeEnd - timeStart;
            // Wall-clock difference, truncated to whole milliseconds by the cast.
            return (long)ts.TotalMilliseconds;
        }
	}
}
