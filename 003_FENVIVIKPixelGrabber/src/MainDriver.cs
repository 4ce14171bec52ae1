/*
 * Starts a platform on port 50001, wraps the embedded bitmap resource "Image" in an ImageData,
 * registers it as an active object, and writes that object's address to a file with
 * BinaryFormatter. The form then gets a proxy from the registry instead of the local instance, so
 * every pixel it reads goes through the platform. A second thread waits on two prompts, first
 * registering and then unregistering the send and receive interceptors at the application layer,
 * while the form runs on the main STA thread.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using FENVIVIK.DRSS.Platform;
using FENVIVIK.DRSS.Util;
using FENVIVIK.Targets;

namespace FENVIVIK.PixelGrabber
{
	public class MainDriver
	{
		private MainDriver() { }
		
		[STAThread]
		public static void Main()
		{
			try
			{
				//Initialize platform and associated resources
				Platform p = new Platform(50001);				
				ResourceManager rmImages = new ResourceManager("FENVIVIK.PixelGrabber.Resources", typeof(PixelGrabberForm).Assembly);
				Bitmap bmImageToLoad = (Bitmap) rmImages.GetObject("Image");				
								
				//Create ImageData to host and then save address to file
				ImageData idImageData = new ImageData(bmImageToLoad);				
				// The returned Guid and the platform's local endpoint together form the address
				// used both for the proxy lookup and for the saved file.
				Guid guidImageData = p.StubSkeletonRegistry.RegisterActiveObject("idImageData", "An instance of ImageData", null, idImageData);
				// This overwrites the local reference on purpose, so later calls go through the
				// registry's proxy.
				idImageData = (ImageData) p.StubSkeletonRegistry.GetActiveObjectProxy(new PlatformHostedObjectAddress(p.LocalEndPoint, guidImageData), typeof(ImageData));
				SaveAddressToFile(new PlatformHostedObjectAddress(p.LocalEndPoint, guidImageData));
								
				//Finish initializing PixelGrabber, and launch GUI
				PixelGrabberForm pgfMainForm = new PixelGrabberForm(idImageData);								
				
				//Launch a thread to perform the addition and removal of logging interceptors
				System.Threading.Thread thrReconfiguration = ThreadWithArgumentsFactory.CreateThread(new ThreadWithArgumentsStart(ReconfigurationThreadBody), p);
				// The thread is started before Application.Run blocks, so its message boxes appear
				// alongside the form.
				thrReconfiguration.Start();
				
				Application.Run(pgfMainForm);
			}
			catch (Exception exception)
			{
				// Any failure during setup, or one escaping the message loop, ends up here and
				// Main returns, closing the program.
				MessageBox.Show("An unexpected exception was encountered:\n\n" + exception.Message, "Unexpected Exception Encountered", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
				
		private static void ReconfigurationThreadBody(object objPlatform)
		{
			Platform p = (Platform) objPlatform;
			// The modal box blocks only this thread, so the user chooses when each step happens.
			MessageBox.Show("Click 'OK' to launch the logging interceptors.", "Launch Logging Interceptors");
			p.InterceptorChainRegistry.RegisterSendInterceptor(
				ClientServerStackLayer.ApplicationLayer, 
				typeof(FENVIVIK.DRSS.Interceptors.Logging.GUILoggingSI),
				new object[0]);
			
			p.InterceptorChainRegistry.RegisterReceiveInterceptor(
				ClientServerStackLayer.ApplicationLayer, 
				typeof(FENVIVIK.DRSS.Interceptors.Logging.GUILoggingRI),
				new object[0]);
			
			MessageBox.Show("Click 'OK' to remove the logging interceptors.", "Remove Logging Interceptors");
			// Unregistering is by layer alone, with no interceptor type given.
			p.InterceptorChainRegistry.UnregisterSendInterceptor(ClientServerStackLayer.ApplicationLayer);
			p.InterceptorChainRegistry.UnregisterReceiveInterceptor(ClientServerStackLayer.ApplicationLayer);
		}
				
		private static void SaveAddressToFile(PlatformHostedObjectAddress phoAddress)
		{
			// File.Create overwrites any existing file at this fixed path.
			Stream streamOut = File.Create("c:\\ImageData.bin");
			BinaryFormatter bfSerializer = new BinaryFormatter();
			bfSerializer.Serialize(streamOut, phoAddress);
			streamOut.Close();		
		}
	}
}
