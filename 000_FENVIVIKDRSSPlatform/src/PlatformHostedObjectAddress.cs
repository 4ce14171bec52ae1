#region Using directives

using System;
using System.Net;

#endregion


namespace FENVIVIK.DRSS.Platform
{
  /// <summary>
  /// Where an active object lives: the end point of its platform and its id there.
  /// </summary>
  [Serializable]
  public class PlatformHostedObjectAddress
  {
    internal IPEndPoint ipepEndPoint;
    internal Guid guidID;

    public PlatformHostedObjectAddress( IPEndPoint ipepEndPoint,
                                        Guid guidID )
    {
      this.ipepEndPoint = ipepEndPoint;
      this.guidID = guidID;
    }
  } // class PlatformHostedObjectAddress
} // namespace FENVIVIK.DRSS.Platform
