#region Using directives

using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

using FENVIVIK.DRSS.Platform.Messaging;
using FENVIVIK.DRSS.Util;

#endregion


namespace FENVIVIK.DRSS.Platform
{
  /// <summary>
  /// Hosts active objects on a TCP port of the loopback address, serves the calls that proxies
  /// send to them, and sends the calls of its own proxies.
  /// </summary>
  public class Platform
  {
    private IPEndPoint ipepLocalEndPoint;
    private TcpListener tcplListener;
    private PlatformStubSkeletonRegistry pssrRegistry;
    private PlatformInterceptorChainRegistry picrRegistry = new PlatformInterceptorChainRegistry();
    // Open connections to other platforms by end point, kept for later calls.
    private Hashtable htConnections = new Hashtable();


    /// <summary>
    /// Throws when intPort is in use.
    /// </summary>
    public Platform( int intPort )
    {
      ipepLocalEndPoint = new IPEndPoint( IPAddress.Parse( "127.0.0.1" ), intPort );
      tcplListener = new TcpListener( ipepLocalEndPoint );
      tcplListener.Start();

      pssrRegistry = new PlatformStubSkeletonRegistry( this );
      pssrRegistry.RegisterActiveObject( PlatformStubSkeletonRegistry.SS_REGISTRY_ID, "ssRegistry",
                                         "The platform's stub/skeleton registry", pssrRegistry );
      pssrRegistry.RegisterActiveObject( PlatformInterceptorChainRegistry.IC_REGISTRY_ID, "icRegistry",
                                         "The platform's interceptor chain registry", picrRegistry );
      StartBackgroundThread( new ThreadWithArgumentsStart( AcceptConnections ), tcplListener );
    }


    public IPEndPoint LocalEndPoint
    {
      get { return ipepLocalEndPoint; }
    }


    public PlatformStubSkeletonRegistry StubSkeletonRegistry
    {
      get { return pssrRegistry; }
    }


    public PlatformInterceptorChainRegistry InterceptorChainRegistry
    {
      get { return picrRegistry; }
    }


    /// <summary>
    /// Passes msg through the send chain, sends it to the platform at ipepRemote and returns its
    /// reply after the receive chain. Throws when that platform cannot be reached.
    /// </summary>
    internal Message SendMessage( IPEndPoint ipepRemote,
                                  Message msg )
    {
      picrRegistry.InterceptSentMessage( ref msg );

      TcpClient tcpcConnection;
      lock ( htConnections )
      {
        tcpcConnection = (TcpClient) htConnections[ipepRemote];
        if ( tcpcConnection == null )
        {
          tcpcConnection = new TcpClient();
          tcpcConnection.NoDelay = true;
          tcpcConnection.Connect( ipepRemote );
          htConnections[ipepRemote] = tcpcConnection;
        }
      }

      // One call at a time on a connection, so each reply is read by the thread that asked.
      lock ( tcpcConnection )
      {
        try
        {
          WriteMessage( tcpcConnection.GetStream(), msg );
          msg = ReadMessage( tcpcConnection.GetStream() );
        }
        catch
        {
          // A broken connection is dropped, so the next call opens a new one.
          lock ( htConnections )
            htConnections.Remove( ipepRemote );
          tcpcConnection.Close();
          throw;
        }
      }

      picrRegistry.InterceptReceivedMessage( ref msg );
      return msg;
    }


    private void AcceptConnections( object objListener )
    {
      while ( true )
        StartBackgroundThread( new ThreadWithArgumentsStart( ServeConnection ),
                               ((TcpListener) objListener).AcceptTcpClient() );
    }


    private void ServeConnection( object objConnection )
    {
      TcpClient tcpcConnection = (TcpClient) objConnection;
      tcpcConnection.NoDelay = true;
      try
      {
        // One reply to each request, until the caller closes the connection.
        while ( true )
          WriteMessage( tcpcConnection.GetStream(), Dispatch( ReadMessage( tcpcConnection.GetStream() ) ) );
      }
      catch ( Exception )
      {
        tcpcConnection.Close();
      }
    }


    /// <summary>
    /// Invokes the request on its active object and returns the reply: the return value, or the
    /// exception that the call threw.
    /// </summary>
    private Message Dispatch( Message msgRequest )
    {
      Stack stkContent = msgRequest.MessageContent;
      MethodBase mbMethod = (MethodBase) stkContent.Pop();
      object[] objArgs = new object[mbMethod.GetParameters().Length];
      for ( int intIndex = 0; intIndex < objArgs.Length; intIndex++ )
        objArgs[intIndex] = stkContent.Pop();

      Message msgReply = new Message();
      try
      {
        msgReply.MessageContent.Push( mbMethod.Invoke( pssrRegistry.GetActiveObject( (Guid) stkContent.Pop() ), objArgs ) );
      }
      catch ( TargetInvocationException tieException )
      {
        msgReply.MessageContent.Push( tieException.InnerException );
      }
      catch ( Exception exception )
      {
        msgReply.MessageContent.Push( exception );
      }
      return msgReply;
    }


    private static void StartBackgroundThread( ThreadWithArgumentsStart twasStart,
                                               object objArgument )
    {
      Thread thrBackground = ThreadWithArgumentsFactory.CreateThread( twasStart, objArgument );
      thrBackground.IsBackground = true;
      thrBackground.Start();
    }


    /// <summary>
    /// Writes msg in one piece: its length, then its BinaryFormatter form.
    /// </summary>
    private static void WriteMessage( Stream streamOut,
                                      Message msg )
    {
      MemoryStream msBuffer = new MemoryStream();
      BinaryWriter bwLength = new BinaryWriter( msBuffer );
      bwLength.Write( 0 );
      new BinaryFormatter().Serialize( msBuffer, msg );
      msBuffer.Position = 0;
      bwLength.Write( (int) msBuffer.Length - 4 );
      streamOut.Write( msBuffer.GetBuffer(), 0, (int) msBuffer.Length );
    }


    private static Message ReadMessage( Stream streamIn )
    {
      BinaryReader brIn = new BinaryReader( streamIn );
      int intLength = brIn.ReadInt32();
      byte[] bytMessage = brIn.ReadBytes( intLength );
      if ( bytMessage.Length < intLength )
        throw new EndOfStreamException();
      return (Message) new BinaryFormatter().Deserialize( new MemoryStream( bytMessage ) );
    }
  } // class Platform
} // namespace FENVIVIK.DRSS.Platform
