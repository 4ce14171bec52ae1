#region Using directives

using System;
using System.Collections;

#endregion


namespace FENVIVIK.DRSS.Platform.Messaging
{
  /// <summary>
  /// What travels between platforms. A request holds, from the top, the method called, its
  /// arguments in order and the id of the active object; a reply holds the return value or the
  /// exception thrown.
  /// </summary>
  [Serializable]
  public class Message
  {
    private Stack stkMessageContent = new Stack();

    public Stack MessageContent
    {
      get { return stkMessageContent; }
    }
  } // class Message
} // namespace FENVIVIK.DRSS.Platform.Messaging
