/*
 * Null checks that log an error with the current stack trace when a Unity object or an object
 * array is missing. A transform can be passed as the log context so the message is tied to that
 * object in the editor.
 */
using UnityEngine;
using System;

namespace SolvoTix
{
  public class CAssert
  {
    public static void IsAssigned( UnityEngine.Object _obj )
    {
      IsAssigned( _obj, null );
    }

    /// <summary>
    /// The null check uses Unity's overloaded equality, so a destroyed object also triggers the
    /// log.
    /// </summary>
    public static void IsAssigned( UnityEngine.Object _obj, Transform _transform )
    {
      if( _obj == null )
      {
        Debug.LogError( StackTrace(), _transform );
      }
    }

    public static void IsAssigned( UnityEngine.Object[] _obj )
    {
      if( _obj == null )
      {
        Debug.LogError( StackTrace() );
      }
    }

    public static void AutoCheck<T>( T pClass, EObjectsToCheck pControlSettings = EObjectsToCheck.All, EPublicFieldsSettings pPublicFieldsSettings = EPublicFieldsSettings.All )
      where T : UnityEngine.Component
    {
    }

    /// <summary>
    /// The cast to UnityEngine.Object makes the second test use Unity's equality, which treats
    /// destroyed objects as null.
    /// </summary>
    private static bool IsObjectNull( object _obj )
    {
      if( _obj == null ) { return true; }
#pragma warning disable 219
      if( _obj is UnityEngine.Object )
        if( ( UnityEngine.Object )_obj == null ) { return true; }

      return false;
    }

    private static string StackTrace()
    {
      return "Null reference in " + UnityEngine.StackTraceUtility.ExtractStackTrace();
    }
  }
}
