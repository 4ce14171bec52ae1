/*
 * Writes each received message into one LoggingForm titled Receive Log, created with the
 * interceptor; InterceptMessage appends the ToString text of MessageContent.Peek(), then shows the
 * form if it is hidden, leaving msg unchanged.
 */
#region Using directives

using System;

using FENVIVIK.DRSS.Platform.Messaging.Interception;
using FENVIVIK.DRSS.Platform.Messaging;

#endregion


namespace FENVIVIK.DRSS.Interceptors.Logging
{
  /// <summary>
  /// <para>See <see cref="ReceiveInterceptor"/>.</para>
  /// </summary>
  public class GUILoggingRI : ReceiveInterceptor
  {
    LoggingForm lfLog;

    public GUILoggingRI() : base( "GUILoggingRI",
                                  "A GUI-based logging receive-type interceptor.",
                                  null )
    {
      guiContentConsumerID = Guid.Empty;
      lfLog = new LoggingForm( "Receive Log" );
    }


    public override void InterceptMessage(ref Message msg)
    {
      lfLog.AddLogEntry( msg.MessageContent.Peek().ToString() );

      // Closing the form only hides it, so this reopens the same window with earlier entries kept.
      if ( !lfLog.Visible )
        lfLog.Show();
    }
  } // class GUILoggingRI
} // namespace FENVIVIK.DRSS.Interceptors.Logging
