using System;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Drawing;
using System.Collections;

using FENVIVIK.DRSS.Platform;
using FENVIVIK.DRSS.Interceptors.Logging;
using FENVIVIK.Targets;

namespace FENVIVIK.RemoteTest2
{
	/// <summary>
	/// This class contains the Main method for the RemoteTest driver.
	/// </summary>
	class MainDriver
	{   
		/// <summary>
		/// DRSS does not support a default no-argument constructor. Clients
		/// should always make use of constructors that require knowledge
		/// of how to interact with the platform.
		/// </summary>
		private MainDriver() {}

		/// <summary>
		/// Entry point for the RemoteTest application.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			try
			{
				/////////////////////////////////////////////////////////////
				// Instantiate and Initialize Palform
				/////////////////////////////////////////////////////////////
				Platform platform = new Platform(50004);

				/////////////////////////////////////////////////////////////
				// Access Remote PlatformStubSkeletonRegistry
				/////////////////////////////////////////////////////////////
				IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 50001);
				PlatformHostedObjectAddress ssrAddress = new PlatformHostedObjectAddress(remoteEndPoint, PlatformStubSkeletonRegistry.SS_REGISTRY_ID);
				// The registry is reached as a proxy to the remote host at port 50001, not to this
				// local platform on 50004. The registrations below therefore live on the remote
				// host.
				PlatformStubSkeletonRegistry ssRegistry = (PlatformStubSkeletonRegistry) platform.StubSkeletonRegistry.GetActiveObjectProxy(ssrAddress, typeof(PlatformStubSkeletonRegistry));

				DisplayRegisteredActiveObjects(ssRegistry);
				Console.WriteLine("\n\n");

				/////////////////////////////////////////////////////////////
				// Create and Register new ImageData Resource
				/////////////////////////////////////////////////////////////
				ResourceManager resManager = new ResourceManager("FENVIVIK.RemoteTest2.Resources",
					typeof(MainDriver).Assembly);

				Bitmap image = (Bitmap) resManager.GetObject("Image");
				// The returned Guid is the only handle to the new object. It is combined with the
				// remote end point below to build the proxy address.
				Guid imageAAID = ssRegistry.RegisterActiveObject("idImageData2", "An instance of ImageData", null,
					new ImageData(image));

				/////////////////////////////////////////////////////////////
				// Access Remote ImageData
				/////////////////////////////////////////////////////////////
				ImageData remoteImageData = (ImageData) platform.StubSkeletonRegistry.GetActiveObjectProxy(
				    new PlatformHostedObjectAddress(remoteEndPoint, imageAAID), typeof(ImageData));

				// Listing again after registration shows the new "idImageData2" entry next to the
				// first listing.
				DisplayRegisteredActiveObjects(ssRegistry);
				Console.WriteLine("\n\n");

				/////////////////////////////////////////////////////////////
				// Register the DebugLoggingSI Interceptor 
				/////////////////////////////////////////////////////////////
				PlatformHostedObjectAddress icrAddress = new PlatformHostedObjectAddress(remoteEndPoint, PlatformInterceptorChainRegistry.IC_REGISTRY_ID);

				PlatformInterceptorChainRegistry ic = (PlatformInterceptorChainRegistry)
					platform.StubSkeletonRegistry.GetActiveObjectProxy(icrAddress, typeof(PlatformInterceptorChainRegistry));
				// ApplicationLayer puts DebugLoggingSI at the head of the send chain, and the same slot
				// is passed to UnregisterSendInterceptor below. Both calls must use one slot, or
				// another interceptor is removed and the logger stays registered.
				ic.RegisterSendInterceptor(ClientServerStackLayer.ApplicationLayer, typeof(DebugLoggingSI), new object[0]);

				try
				{
					Console.WriteLine("Image Width: " + remoteImageData.Width);
					Console.WriteLine("Image Height: " + remoteImageData.Height);

					Console.Write("X: ");
					// int.Parse throws FormatException or OverflowException on bad input. The finally
					// block below still unregisters the interceptor, and the outer catch reports it.
					int x = int.Parse(Console.ReadLine());
					Console.Write("Y: ");
					int y = int.Parse(Console.ReadLine());
					// Only the x, y read is made after the logger is registered. The Width and Height
					// reads above also go through the proxy.
					Console.WriteLine("Color: " + remoteImageData[x, y] + "\n");
				}
				finally
				{
					/////////////////////////////////////////////////////////////
					// Un register the DebugLoggingSI Interceptor 
					/////////////////////////////////////////////////////////////
					ic.UnregisterSendInterceptor(ClientServerStackLayer.ApplicationLayer);
				}
				// Keeps the console window open until a key is pressed.
				Console.Read();
			}
			catch(Exception e)
			{
				Console.WriteLine("\n\nAn unexpected exception was encountered:\n\n" + e.Message);
				Console.Read();
			}
		}

		/// <summary>
		/// Displays the list of active objects registered in the inputted
		/// Platform StubSkeletonRegistry instance.
		/// </summary>
		/// <param name="pssRegistry">The Platform StubSkeletonRegistry to display</param>
		private static void DisplayRegisteredActiveObjects(PlatformStubSkeletonRegistry pssRegistry)
		{
			Console.WriteLine("===========================================================");
			Console.WriteLine("Registered Active Objects:");
			Console.WriteLine("===========================================================");

			// The enumerator has no Reset call. Each listing fetches a new one from the registry.
			IEnumerator e = pssRegistry.GetActiveObjects();

			while (e.MoveNext())
			{
				Console.WriteLine("Active Object: " + e.Current);
			}
			Console.WriteLine("===========================================================");
		}
	}
}
