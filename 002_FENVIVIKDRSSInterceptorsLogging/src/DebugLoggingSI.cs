#region Using directives

using System;

using FENVIVIK.DRSS.Platform.Messaging.Interception;
using FENVIVIK.DRSS.Platform.Messaging;

#endregion


namespace FENVIVIK.DRSS.Interceptors.Logging
{
  /// <summary>
  /// <para>See <see cref="SendInterceptor"/>.</para>
  /// </summary>
  public class DebugLoggingSI : SendInterceptor
  {
    public DebugLoggingSI() : base( "DebugLoggingSI",
                                    "A debug-based logging send-type interceptor.",
                                    null )
    {
      guiContentProviderID = Guid.Empty;
    }


    /// <summary>
    /// Writes the ToString text of MessageContent.Peek() to the debug output: msg is never
    /// reassigned and intThreadID is ignored, so every sent message passes on unchanged.
    /// </summary>
    public override void InterceptMessage( Int32 intThreadID,
                                           ref Message msg )
    {
      System.Diagnostics.Debug.WriteLine( msg.MessageContent.Peek().ToString() );
    }
  } // class DebugLoggingSI
} // namespace FENVIVIK.DRSS.Interceptors.Logging
