/*
 * Demo screen whose serialize click builds a default ExampleStruct and changes that local copy.
 * FileName and KeyName give an XML path under Application.persistentDataPath and a key name.
 */
using UnityEngine;
using System.Collections.Generic;

public class SerializationScreen : MonoBehaviour
{
    /// <summary>
    /// Marked serializable so Unity can serialize its public list, int and enum fields.
    /// </summary>
    [System.Serializable]
    public struct ExampleStruct
    {
        public List<string> names;
        public int value;
        public ExampleEnum enumValue;

        /// <summary>
        /// Creates a new list on every call, so callers adding names never share one.
        /// </summary>
        public static ExampleStruct CreateDefaultExampleStruct()
        {
            ExampleStruct anExampleStruct = new ExampleStruct();

            anExampleStruct.names = new List<string>();
            anExampleStruct.names.Add("Name1");
            anExampleStruct.names.Add("Name2");
            anExampleStruct.value = 100;
            anExampleStruct.enumValue = ExampleEnum.Enum2;

            return anExampleStruct;
        }
    }

    public enum ExampleEnum
    {
        Enum1,
        Enum2
    }

    public FPLUIButton serializeButton = null;
    public FPLUIButton deserializeButton = null;

    private string FileName
    {
        get { return Application.persistentDataPath + "/ExampleStruct.xml"; }
    }

    private string KeyName
    {
        get { return "ExampleStruct"; }
    }

    // Use this for initialization
    void Start()
    {
        // Both buttons must be assigned in the inspector before Start runs.
        serializeButton.OnClick = new FPLUIButton.OnButtonDelegate(OnSerializeButtonClick);
        deserializeButton.OnClick = new FPLUIButton.OnButtonDelegate(OnDeserializeButtonClick);
    }

    private void OnSerializeButtonClick(FPLUIButton sender)
    {
        ExampleStruct anExampleStruct = ExampleStruct.CreateDefaultExampleStruct();
        anExampleStruct.names.Add("OtherName");
        // After this, names holds three entries and value is 110.
        anExampleStruct.value += 10;
    }

    private void OnDeserializeButtonClick(FPLUIButton sender)
    {
    }
}
