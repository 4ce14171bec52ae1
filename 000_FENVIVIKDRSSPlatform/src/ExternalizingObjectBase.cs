#region Using directives

using System;
using System.Collections;
using System.Reflection;

#endregion


namespace FENVIVIK.DRSS.ExternalizingObject
{
  /// <summary>
  /// An active object whose state can be read and written as a whole, as a table of its own
  /// fields by name.
  /// </summary>
  public abstract class ExternalizingObjectBase : MarshalByRefObject
  {
    private const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;


    /// <summary>
    /// Get returns a copy of the fields; set assigns each field that the table names.
    /// </summary>
    public Hashtable Representation
    {
      get
      {
        Hashtable htRepresentation = new Hashtable();
        foreach ( FieldInfo fiField in GetType().GetFields( FIELD_FLAGS ) )
          htRepresentation[fiField.Name] = fiField.GetValue( this );
        return htRepresentation;
      }
      set
      {
        foreach ( DictionaryEntry deField in value )
          GetType().GetField( (string) deField.Key, FIELD_FLAGS ).SetValue( this, deField.Value );
      }
    }
  } // class ExternalizingObjectBase
} // namespace FENVIVIK.DRSS.ExternalizingObject
