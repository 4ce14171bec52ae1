#region Using directives

using System;
using System.Collections;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

using FENVIVIK.DRSS.Platform.Messaging;

#endregion


namespace FENVIVIK.DRSS.Platform
{
  /// <summary>
  /// The active objects of a platform, by id, and the proxies that reach active objects anywhere.
  /// </summary>
  public class PlatformStubSkeletonRegistry : MarshalByRefObject
  {
    /// <summary>
    /// The id of every platform's own stub/skeleton registry.
    /// </summary>
    public static readonly Guid SS_REGISTRY_ID = new Guid( "5d1f6a0e-3c52-4b8e-9f0a-1e7b2c4d6a01" );

    private Platform pPlatform;
    private Hashtable htActiveObjects = Hashtable.Synchronized( new Hashtable() );

    internal PlatformStubSkeletonRegistry( Platform pPlatform )
    {
      this.pPlatform = pPlatform;
    }


    /// <summary>
    /// Hosts objActiveObject on this registry's platform and returns its new id.
    /// </summary>
    public Guid RegisterActiveObject( string strName,
                                      string strDescription,
                                      object objReserved,
                                      object objActiveObject )
    {
      return RegisterActiveObject( Guid.NewGuid(), strName, strDescription, objActiveObject );
    }


    /// <summary>
    /// Creates an instance of typeActiveObject with the constructor arguments objArgs on this
    /// registry's platform, hosts it there and returns its new id.
    /// </summary>
    public Guid RegisterActiveObject( string strName,
                                      string strDescription,
                                      object objReserved,
                                      Type typeActiveObject,
                                      params object[] objArgs )
    {
      return RegisterActiveObject( strName, strDescription, objReserved,
                                   Activator.CreateInstance( typeActiveObject, objArgs ) );
    }


    /// <summary>
    /// One entry per active object; its ToString shows the name, description and id.
    /// </summary>
    public IEnumerator GetActiveObjects()
    {
      return new ArrayList( htActiveObjects.Values ).GetEnumerator();
    }


    /// <summary>
    /// A transparent proxy, cast to typeProxied, whose calls go to the active object at
    /// phoaAddress through this registry's platform.
    /// </summary>
    public object GetActiveObjectProxy( PlatformHostedObjectAddress phoaAddress,
                                        Type typeProxied )
    {
      return new PlatformStub( typeProxied, pPlatform, phoaAddress ).GetTransparentProxy();
    }


    internal Guid RegisterActiveObject( Guid guidID,
                                        string strName,
                                        string strDescription,
                                        object objActiveObject )
    {
      htActiveObjects[guidID] = new ActiveObjectEntry( guidID, strName, strDescription, objActiveObject );
      return guidID;
    }


    internal object GetActiveObject( Guid guidID )
    {
      ActiveObjectEntry aoeEntry = (ActiveObjectEntry) htActiveObjects[guidID];
      if ( aoeEntry == null )
        throw new ArgumentException( "No active object is registered as " + guidID + "." );
      return aoeEntry.objActiveObject;
    }


    /// <summary>
    /// What a listing of active objects tells of one; the object itself stays on its platform.
    /// </summary>
    [Serializable]
    private class ActiveObjectEntry
    {
      private Guid guidID;
      private string strName;
      private string strDescription;
      [NonSerialized]
      internal object objActiveObject;

      internal ActiveObjectEntry( Guid guidID,
                                  string strName,
                                  string strDescription,
                                  object objActiveObject )
      {
        this.guidID = guidID;
        this.strName = strName;
        this.strDescription = strDescription;
        this.objActiveObject = objActiveObject;
      }


      public override string ToString()
      {
        return strName + " (" + strDescription + ") " + guidID;
      }
    } // class ActiveObjectEntry


    /// <summary>
    /// Turns each call on its transparent proxy into a request to the active object, and the
    /// reply into the call's return value or exception.
    /// </summary>
    private class PlatformStub : RealProxy
    {
      private Platform pPlatform;
      private PlatformHostedObjectAddress phoaAddress;

      internal PlatformStub( Type typeProxied,
                             Platform pPlatform,
                             PlatformHostedObjectAddress phoaAddress ) : base( typeProxied )
      {
        this.pPlatform = pPlatform;
        this.phoaAddress = phoaAddress;
      }


      public override IMessage Invoke( IMessage imsgCall )
      {
        IMethodCallMessage imcmCall = (IMethodCallMessage) imsgCall;
        Message msg = new Message();
        msg.MessageContent.Push( phoaAddress.guidID );
        for ( int intIndex = imcmCall.ArgCount - 1; intIndex >= 0; intIndex-- )
          msg.MessageContent.Push( imcmCall.GetArg( intIndex ) );
        msg.MessageContent.Push( imcmCall.MethodBase );

        object objResult = pPlatform.SendMessage( phoaAddress.ipepEndPoint, msg ).MessageContent.Peek();
        if ( objResult is Exception )
          return new ReturnMessage( (Exception) objResult, imcmCall );
        return new ReturnMessage( objResult, null, 0, imcmCall.LogicalCallContext, imcmCall );
      }
    } // class PlatformStub
  } // class PlatformStubSkeletonRegistry
} // namespace FENVIVIK.DRSS.Platform
