/*
 * Logs each sent message into one LoggingForm titled Send Log, owned by this interceptor;
 * InterceptMessage ignores intThreadID, appends the ToString text of MessageContent.Peek(), and
 * shows the form if it is hidden, never reassigning msg.
 */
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
  public class GUILoggingSI : SendInterceptor
  {
    /// <summary>
    /// Built in the constructor, so the window exists before the first message and persists across
    /// hides.
    /// </summary>
    LoggingForm lfLog;


    public GUILoggingSI() : base( "GUILoggingSI",
                                  "A GUI-based logging send-type interceptor.",
                                  null )
    {
      guiContentProviderID = Guid.Empty;
      lfLog = new LoggingForm("Send Log");
    }


    public override void InterceptMessage( Int32 intThreadID,
                                           ref Message msg )
    {
      lfLog.AddLogEntry( msg.MessageContent.Peek().ToString() );

      if ( !lfLog.Visible )
        lfLog.Show();
    }
  } // class GUILoggingSI
} // namespace FENVIVIK.DRSS.Interceptors.Logging
