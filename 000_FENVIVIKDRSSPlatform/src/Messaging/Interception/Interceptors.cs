#region Using directives

using System;

#endregion


namespace FENVIVIK.DRSS.Platform.Messaging.Interception
{
  /// <summary>
  /// Sees each request that a proxy of its platform sends, on the calling thread, before it is
  /// sent. The name and description tell a reader what the interceptor does; the platform keeps
  /// neither.
  /// </summary>
  public abstract class SendInterceptor
  {
    protected Guid guiContentProviderID;

    protected SendInterceptor( string strName,
                               string strDescription,
                               object objReserved )
    {
    }


    public abstract void InterceptMessage( Int32 intThreadID,
                                           ref Message msg );
  } // class SendInterceptor


  /// <summary>
  /// Sees each reply that a proxy of its platform receives, on the calling thread, before the call
  /// returns. The name and description tell a reader what the interceptor does; the platform keeps
  /// neither.
  /// </summary>
  public abstract class ReceiveInterceptor
  {
    protected Guid guiContentConsumerID;

    protected ReceiveInterceptor( string strName,
                                  string strDescription,
                                  object objReserved )
    {
    }


    public abstract void InterceptMessage( ref Message msg );
  } // class ReceiveInterceptor
} // namespace FENVIVIK.DRSS.Platform.Messaging.Interception
