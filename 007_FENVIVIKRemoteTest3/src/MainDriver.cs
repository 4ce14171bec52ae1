using System;
using System.Net;
using System.Collections;
using FENVIVIK.DRSS.Platform;
using FENVIVIK.Targets;

namespace FENVIVIK.RemoteTest3
{
	class MainDriver
	{
      private MainDriver()
      {}

      /// <summary>
      /// The main entry point for the application.
      /// </summary>
      [STAThread]
      public static void Main ()
      {
         try
         {
            // Create the platform object
            Platform localPlatform = new Platform (50005);

            // Get a proxy to the stub/skeleton registry
            IPEndPoint remoteEndPoint   = new IPEndPoint (IPAddress.Parse ("127.0.0.1"), 50001);
            PlatformHostedObjectAddress ssRegistryAddress   = new PlatformHostedObjectAddress (remoteEndPoint, PlatformStubSkeletonRegistry.SS_REGISTRY_ID);
            // This local platform listens on 50005 while the remote registry is addressed on
            // 50001; the proxy reaches a different platform instance on this machine.
            PlatformStubSkeletonRegistry remoteSsRegistryProxy   = (PlatformStubSkeletonRegistry) localPlatform.StubSkeletonRegistry.GetActiveObjectProxy (ssRegistryAddress, typeof (PlatformStubSkeletonRegistry));

            // Use the remote stub/skeleton registry to create and register an ImmutableIntegerPair on the remote platform,
            // passing the two constructor arguments.  The returned id is used to address the remote object.
            Guid remoteObjectId       = remoteSsRegistryProxy.RegisterActiveObject ("iipPair", "An instance of ImmutableIntegerPair", null, typeof (ImmutableIntegerPair), 100, 200);

            // Obtain a proxy (reference) to the remote copy
            ImmutableIntegerPair remoteObject = (ImmutableIntegerPair) localPlatform.StubSkeletonRegistry.GetActiveObjectProxy (new PlatformHostedObjectAddress (remoteEndPoint, remoteObjectId), typeof (ImmutableIntegerPair));

            // Obtain the representation of the remote object
            Hashtable remoteRepresentation = remoteObject.Representation;
            Console.WriteLine ("Initial Value: (" + remoteRepresentation ["intField1"] + ", " + remoteRepresentation ["intField2"] + ")");

            // Update both fields of the remote object in one call
            remoteRepresentation ["intField1"] = 150;
            remoteRepresentation ["intField2"] = 250;
            // The whole modified hashtable is sent back in one assignment, so both fields change
            // together on the remote object; the two index assignments above only alter the local
            // copy.
            remoteObject.Representation = remoteRepresentation;
            // Values are read back through Field1 and Field2 rather than the local hashtable, so
            // the output shows the remote state after the update.
            Console.WriteLine ("Updated Value: (" + remoteObject.Field1 + ", " + remoteObject.Field2 + ")");

            // Waits for a key so the console window stays open after the output.
            Console.Read ();
         }
         catch (Exception exc)
         {
             // Only the message is printed, so the stack trace and inner exceptions are not shown.
             Console.WriteLine ("\n\nAn unexpected exception was encountered:\n\n" + exc.Message);
             Console.Read ();
         }
      }
   }
}
