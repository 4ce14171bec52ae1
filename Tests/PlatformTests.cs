/*
 * Checks calls from the client platform to the host's image through a proxy: results and host
 * exceptions reach the caller, an unreachable platform gives a socket error, and interceptors
 * inserted at one slot run newest first. RecordingSI logs each sent request's tag into one static
 * list shared by all its instances.
 */
#region Using directives

using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;

using FENVIVIK.DRSS.Interceptors.Logging;
using FENVIVIK.DRSS.Platform;
using FENVIVIK.DRSS.Platform.Messaging;
using FENVIVIK.DRSS.Platform.Messaging.Interception;
using FENVIVIK.Targets;
using Xunit;

#endregion


namespace FENVIVIK.Tests
{
  /// <summary>
  /// Records its tag for each message it sees.
  /// </summary>
  public class RecordingSI : SendInterceptor
  {
    /// <summary>
    /// Cleared by the test before the calls it counts, since earlier sends also add here.
    /// </summary>
    public static ArrayList alSeen = new ArrayList();
    private string strTag;

    public RecordingSI( string strTag ) : base( "RecordingSI", "Records its tag.", null )
    {
      this.strTag = strTag;
    }


    public override void InterceptMessage( Int32 intThreadID,
                                           ref Message msg )
    {
      alSeen.Add( strTag );
    }
  } // class RecordingSI


  public class PlatformTests
  {
    /// <summary>
    /// Made through the client's registry, so each call goes over TCP to the host and passes the
    /// client's chains.
    /// </summary>
    private static ImageData Proxy( PlatformHostedObjectAddress phoaAddress )
    {
      return (ImageData) Hosts.Client.StubSkeletonRegistry.GetActiveObjectProxy( phoaAddress, typeof( ImageData ) );
    }


    [Fact]
    public void ProxyCallsReturnTheHostsValuesAndThrowItsErrorsInTheCaller()
    {
      ImageData idImage = Proxy( Hosts.ImageAddress );
      Assert.Equal( Hosts.Image.GetPixel( 19, 9 ), idImage[19, 9] );

      Color clrUnused;
      // Column 20 is one past the 20-pixel width; the exception raised on the host returns in the
      // reply and is thrown here.
      Assert.ThrowsAny<ArgumentException>( delegate { clrUnused = idImage[20, 0]; } );
      Assert.ThrowsAny<ArgumentException>( delegate { clrUnused = Proxy( new PlatformHostedObjectAddress( Hosts.Host.LocalEndPoint, Guid.NewGuid() ) )[0, 0]; } );
      // No platform of the test run listens on 50099, so connecting fails.
      Assert.ThrowsAny<SocketException>( delegate { clrUnused = Proxy( new PlatformHostedObjectAddress( new IPEndPoint( IPAddress.Parse( "127.0.0.1" ), 50099 ), Guid.NewGuid() ) )[0, 0]; } );
    }


    [Fact]
    public void InsertingAtASlotPushesTheEarlierInterceptorOnAndUnregisteringRemovesTheNewest()
    {
      PlatformInterceptorChainRegistry picrChains = Hosts.Client.InterceptorChainRegistry;
      ImageData idImage = Proxy( Hosts.ImageAddress );
      picrChains.RegisterSendInterceptor( ClientServerStackLayer.ApplicationLayer, typeof( RecordingSI ), new object[] { "first" } );
      picrChains.RegisterSendInterceptor( ClientServerStackLayer.ApplicationLayer, typeof( RecordingSI ), new object[] { "second" } );
      RecordingSI.alSeen.Clear();
      int intWidth = idImage.Width;
      picrChains.UnregisterSendInterceptor( ClientServerStackLayer.ApplicationLayer );
      intWidth = idImage.Width;
      picrChains.UnregisterSendInterceptor( ClientServerStackLayer.ApplicationLayer );
      intWidth = idImage.Width;

      // Both inserts use slot 0, giving the chain second, first: the first call records both,
      // unregistering slot 0 drops second so the next call records first, and the third call, with
      // the chain empty, records nothing.
      Assert.Equal( new object[] { "second", "first", "first" }, RecordingSI.alSeen.ToArray() );
    }


    [Fact]
    public void DebugLoggingSIWritesTheMessageToTheDebugListeners()
    {
      StringWriter swDebug = new StringWriter();
      TextWriterTraceListener twtlListener = new TextWriterTraceListener( swDebug );
      Message msg = new Message();
      msg.MessageContent.Push( "System.Drawing.Color get_Item(Int32, Int32)" );
      Debug.Listeners.Add( twtlListener );
      new DebugLoggingSI().InterceptMessage( 0, ref msg );
      // Removed again because Debug.Listeners is process-wide; Flush moves the buffered text into
      // swDebug.
      Debug.Listeners.Remove( twtlListener );
      twtlListener.Flush();
      Assert.Contains( "System.Drawing.Color get_Item(Int32, Int32)", swDebug.ToString() );
    }
  } // class PlatformTests
} // namespace FENVIVIK.Tests
