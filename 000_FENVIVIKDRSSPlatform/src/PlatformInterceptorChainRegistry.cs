#region Using directives

using System;
using System.Collections;
using System.Threading;

using FENVIVIK.DRSS.Platform.Messaging;
using FENVIVIK.DRSS.Platform.Messaging.Interception;

#endregion


namespace FENVIVIK.DRSS.Platform
{
  /// <summary>
  /// The slot of a chain that an interceptor is put in or taken from.
  /// </summary>
  public enum ClientServerStackLayer
  {
    ApplicationLayer = 0
  }


  /// <summary>
  /// The send and receive chains that every proxy call of a platform passes, in order.
  /// </summary>
  public class PlatformInterceptorChainRegistry : MarshalByRefObject
  {
    /// <summary>
    /// The id of every platform's own interceptor chain registry.
    /// </summary>
    public static readonly Guid IC_REGISTRY_ID = new Guid( "5d1f6a0e-3c52-4b8e-9f0a-1e7b2c4d6a02" );

    private ArrayList alSendChain = new ArrayList();
    private ArrayList alReceiveChain = new ArrayList();


    /// <summary>
    /// Creates a SendInterceptor of typeInterceptor with the constructor arguments objArgs and
    /// inserts it at the slot csslLayer, ahead of the one that was there.
    /// </summary>
    public void RegisterSendInterceptor( ClientServerStackLayer csslLayer,
                                         Type typeInterceptor,
                                         object[] objArgs )
    {
      Insert( alSendChain, csslLayer, (SendInterceptor) Activator.CreateInstance( typeInterceptor, objArgs ) );
    }


    /// <summary>
    /// As <see cref="RegisterSendInterceptor"/>, for a ReceiveInterceptor.
    /// </summary>
    public void RegisterReceiveInterceptor( ClientServerStackLayer csslLayer,
                                            Type typeInterceptor,
                                            object[] objArgs )
    {
      Insert( alReceiveChain, csslLayer, (ReceiveInterceptor) Activator.CreateInstance( typeInterceptor, objArgs ) );
    }


    public void UnregisterSendInterceptor( ClientServerStackLayer csslLayer )
    {
      lock ( alSendChain )
        alSendChain.RemoveAt( (int) csslLayer );
    }


    public void UnregisterReceiveInterceptor( ClientServerStackLayer csslLayer )
    {
      lock ( alReceiveChain )
        alReceiveChain.RemoveAt( (int) csslLayer );
    }


    internal void InterceptSentMessage( ref Message msg )
    {
      foreach ( SendInterceptor siInterceptor in Snapshot( alSendChain ) )
        siInterceptor.InterceptMessage( Thread.CurrentThread.ManagedThreadId, ref msg );
    }


    internal void InterceptReceivedMessage( ref Message msg )
    {
      foreach ( ReceiveInterceptor riInterceptor in Snapshot( alReceiveChain ) )
        riInterceptor.InterceptMessage( ref msg );
    }


    private static void Insert( ArrayList alChain,
                                ClientServerStackLayer csslLayer,
                                object objInterceptor )
    {
      lock ( alChain )
        alChain.Insert( (int) csslLayer, objInterceptor );
    }


    // A copy, so a chain changed by another thread does not disturb a call passing it.
    private static object[] Snapshot( ArrayList alChain )
    {
      lock ( alChain )
        return alChain.ToArray();
    }
  } // class PlatformInterceptorChainRegistry
} // namespace FENVIVIK.DRSS.Platform
