/*
 * Key-value persistence contract whose getters deliver results through callbacks, plus a hook for
 * inventory update notifications carrying a bool flag.
 */
using UnityEngine;


public interface IPersistenceManager
{
  void GetStringValue( string pItemKey, string pDefaultStr, System.Action<string> pCallback );

  void GetIntValue( string pItemKey, int pDefaultValue, System.Action<int> pCallback );

  void SetIntValue( string pItemKey, int pValue );

  void SetStringValue( string pItemKey, string pValue );

  void AddInventoryUpdateListener( System.Action<bool> pListener );
}
