/*
 * Turns objects into BinaryFormatter bytes and back, in memory or in files. Every formatter gets a
 * VersionDeserializationBinder, so type names read back are resolved against the running assembly
 * rather than the one recorded in the data. Common.GetResourceFile uses DeserializeObject after
 * decrypting a resource.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


public class EasySerializer
{
    public EasySerializer()
    {
    }
    
    // Convert a C# object into a byte array
    public static byte[] SerializeObject(object serializableObject)
    {
        SetEnvironmentVariables();
        var memoryStream = new MemoryStream();
        var binaryFormatter = new BinaryFormatter();
        binaryFormatter.Binder = new VersionDeserializationBinder();
        binaryFormatter.Serialize(memoryStream, serializableObject);
        return memoryStream.ToArray();
    }
    
    public static object DeserializeObject(byte[] bytes)
    {
        SetEnvironmentVariables();
        var memoryStream = new MemoryStream(bytes);
        var binaryFormatter = new BinaryFormatter();
        binaryFormatter.Binder = new VersionDeserializationBinder();
        var returnObject = binaryFormatter.Deserialize(memoryStream);
        memoryStream.Close();
        return returnObject;

    }
    
    // Write a C# object to file.
    public static void SerializeObjectToFile (object serializableObject, string filePath)
    {
        SetEnvironmentVariables();
        Stream saveFileStream = File.Open (filePath, FileMode.Create);
        var binaryFormatter = new BinaryFormatter();
        binaryFormatter.Binder = new VersionDeserializationBinder();
        try {
            binaryFormatter.Serialize(saveFileStream, serializableObject);
        }
        finally {
            saveFileStream.Close();
        }
    }
    
    // Create a C# object from file.
    public static object DeserializeObjectFromFile(string filePath)
    {
        if(!File.Exists(filePath))
        {
            return null;
        }

        SetEnvironmentVariables();
        Stream openFileStream = null;

        try{
            openFileStream = File.Open (filePath, FileMode.Open);
        }
        catch(FileNotFoundException e){
            Debuger.Log (e.Message);
            return null;
        }

        var binaryFormatter = new BinaryFormatter();
        binaryFormatter.Binder = new VersionDeserializationBinder();
        object returnObject = null;
        try {
            returnObject = binaryFormatter.Deserialize (openFileStream);
        }
        finally {
            openFileStream.Close ();
        }

        return returnObject;

    }
    
    private static void SetEnvironmentVariables()
    {
    }
}

public sealed class VersionDeserializationBinder : SerializationBinder 
{ 
    /// <summary>
    /// Ignores the recorded assembly and binds the type name to the executing assembly. For
    /// example, "Farm.Land" recorded from some other assembly is looked up as "Farm.Land" in the
    /// current one. The method returns null when either name is empty or when Type.GetType finds
    /// nothing.
    /// </summary>
    public override Type BindToType( string assemblyName, string typeName )
    { 
        if ( !string.IsNullOrEmpty( assemblyName ) && !string.IsNullOrEmpty( typeName ) ) 
        { 
            assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
            var typeToDeserialize = Type.GetType( String.Format( "{0}, {1}", typeName, assemblyName ));
            return  typeToDeserialize;
        }

        return null; 
    } 
} 
