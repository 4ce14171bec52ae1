/*
 * Reads a serialized object address from a file, asks a Platform created with 50003 for a proxy to
 * the ImageData at that address, then prints its width, height and the color at console-entered
 * coordinates. Any exception prints its message.
 */
using System;
using FENVIVIK.DRSS.Platform;
using FENVIVIK.Targets;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace FENVIVIK.RemoteTest1
{
	// The main driver class
	class MainDriver
	{
		// Dis-allow instantiation
		private MainDriver()
		{
		}

		[STAThread]
		public static void Main()
		{
			// Catch any exceptions
			try
			{
				Platform platform = new Platform(50003);
				FileStream myFileStream
					= File.OpenRead(@"c:\ImageData.bin");
				BinaryFormatter myFormatter = new BinaryFormatter();
				PlatformHostedObjectAddress imageDataAddress;
				// The finally closes the file even when deserialization throws, before the outer
				// handler runs.
				try
				{
					imageDataAddress = (PlatformHostedObjectAddress)
						myFormatter.Deserialize(myFileStream);
				}
				finally
				{
					myFileStream.Close();
				}
				ImageData imageData
					= (ImageData) platform.StubSkeletonRegistry.
					GetActiveObjectProxy(imageDataAddress,
					typeof(ImageData));
				Console.WriteLine("Image Width: " + imageData.Width);
				Console.WriteLine("Image Height: " + imageData.Height);
				Console.Write("X: ");
				// Non-numeric input makes Int32.Parse throw, which the outer catch reports.
				Int32 x = Int32.Parse(Console.ReadLine());
				Console.Write("Y: ");
				Int32 y = Int32.Parse(Console.ReadLine());
				Console.WriteLine("Color: " + imageData[x, y] + "\n");
				// Blocks on further input so the output stays visible before exit.
				Console.Read();
			}
			catch (Exception e)
			{
				// A major failure has occurred
				Console.WriteLine("\n\nAn unexpected exception was encountered:" +
					"\n\n" + e.Message);
				Console.Read();
			}
		}
	}
}
