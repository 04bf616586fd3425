/*
 * Keeps one shared SaveData in a static field and writes it to, or reads it from, a single binary
 * file using BinaryFormatter. Awake keeps the object alive across scene loads and builds the file
 * path under the persistent data folder. Start then loads the file, so the first load always uses
 * that path. Every static accessor creates an empty SaveData when none exists, so settings can be
 * read or changed before any load. Changes reach disk only when Save is called. Every type name
 * read back from the file goes through VersionDeserializationBinder, which resolves it and checks
 * it against an allow list.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


public class StaticSave : MonoBehaviour {

    /// <summary>
    /// Load replaces this object as a whole, so references taken before a load keep pointing at the
    /// previous SaveData.
    /// </summary>
    public static SaveData s_SaveData;
	/// <summary>
	/// Index passed to SaveData.GetProfile. It changes only through SetCurrentProfile and is not
	/// written to the file.
	/// </summary>
	private static int s_CurrentProfile = 0;
	private static string s_CurrentFilePath = "SaveData.ngo";

	// Use this for initialization
	void Awake () 
    {
        DontDestroyOnLoad(this.gameObject);
        s_CurrentFilePath = Path.Combine(Application.persistentDataPath, "SaveData.ngo");
   	}

    void Start()
    {
        Load();
    }

    public static void Save()
    {
		Save(s_CurrentFilePath);
    }

	public static void Save(string filePath)
	{
        // FileMode.Create truncates an existing file, so each save replaces the whole previous
        // content.
        Stream stream = File.Open(filePath, FileMode.Create);
		BinaryFormatter formatter = new BinaryFormatter();
		formatter.Binder = new VersionDeserializationBinder();
        formatter.Serialize(stream, s_SaveData);
		stream.Close();
	}

	public static void Load()
	{
		Load(s_CurrentFilePath);
	}

	public static void Load(string filePath)
	{
		// Reset first, so a missing file leaves default settings rather than the old data. In that
		// case no OnStaticSaveLoaded notification is posted.
		s_SaveData = new SaveData();
        if (!File.Exists(filePath))
            return;

		Stream stream = File.Open(filePath, FileMode.Open);
		try
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new VersionDeserializationBinder();
			s_SaveData = (SaveData)formatter.Deserialize(stream);
		}
		finally
		{
			stream.Close();
		}
		// Posted only after a file was actually read, with a throwaway Component as the sender.
		NotificationCenter.DefaultCenter.PostNotification(new Component(), "OnStaticSaveLoaded");
	}

	public static Profile GetCurrentProfile()
	{
		if (s_SaveData == null)
			s_SaveData = new SaveData();

		return s_SaveData.GetProfile(s_CurrentProfile);
	}

	public static void SetCurrentProfile(int profile)
	{
		s_CurrentProfile = profile;
	}

	public static int GetMusicOn()
	{
		if (s_SaveData == null)
				s_SaveData = new SaveData();
		return s_SaveData.GetMusicOn();
	}

	public static int GetFXOn()
	{
		if (s_SaveData == null)
				s_SaveData = new SaveData();
		return s_SaveData.GetFXOn();
	}

	public static void SetMusicOn(int musicOn)
	{
		if (s_SaveData == null)
				s_SaveData = new SaveData();
		s_SaveData.SetMusicOn(musicOn);
	}

	public static void SetFXOn(int fxOn)
	{
		if (s_SaveData == null)
			s_SaveData = new SaveData();
		s_SaveData.SetFXOn(fxOn);
	}

	public static float GetMusicVolume()
	{
		if (s_SaveData == null)
			s_SaveData = new SaveData();

		// The on/off int acts as a multiplier. For example, volume 0.8 times 1 gives 0.8, and
		// times 0 gives 0, which silences music without losing the stored volume.
		return s_SaveData.GetVolume() * s_SaveData.GetMusicOn();
	}

	public static float GetFXVolume()
	{
		if (s_SaveData == null)
			s_SaveData = new SaveData();

		return s_SaveData.GetVolume() * s_SaveData.GetFXOn();
	}

	public static float GetVolume()
	{
		if (s_SaveData == null)
			s_SaveData = new SaveData();
		return s_SaveData.GetVolume();
	}

	public static void SetVolume(float volume)
	{
		if (s_SaveData == null)
			s_SaveData = new SaveData();
		s_SaveData.SetVolume(volume);
	}

	public static KeyCode GetKey(InputWrapper.KeyType key)
	{
		if (s_SaveData == null)
			s_SaveData = new SaveData();
		return s_SaveData.GetKey(key);
	}

	public static void SetKey(InputWrapper.KeyType key, KeyCode code)
	{
		if (s_SaveData == null)
			s_SaveData = new SaveData();
		s_SaveData.SetKey(key, code);
	}
}

/// <summary>
/// Resolves each serialized type name against the running assembly first, then against the assembly
/// named in the stream. Any type that is not allowed throws a SerializationException and stops the
/// load.
/// </summary>
public sealed class VersionDeserializationBinder : SerializationBinder
{ 
	public override System.Type BindToType( string assemblyName, string typeName )
	{
		// Returning null for empty names leaves the formatter to its own default lookup.
		if ( !string.IsNullOrEmpty( assemblyName ) && !string.IsNullOrEmpty( typeName ) )
		{
			System.Type typeToDeserialize = null;
			
			string executingAssemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
			// Trying the executing assembly first lets a stored type bind to the current
			// assembly's type even when the assembly name recorded in the stream differs.
			typeToDeserialize = System.Type.GetType(string.Format("{0}, {1}", typeName, executingAssemblyName));
			if (typeToDeserialize == null)
				typeToDeserialize = System.Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));

			if (typeToDeserialize == null || !IsAllowedType(typeToDeserialize))
				throw new SerializationException("Unexpected type in save data: " + typeName);
			
			return typeToDeserialize;
		}
		return null;
	}

	/// <summary>
	/// Allows types from the game's own assembly, primitives, enums, string, arrays of allowed
	/// types, and core System.Collections.Generic types whose type arguments are all allowed.
	/// Delegates are refused before the assembly check. For example, List&lt;int&gt; passes, while
	/// Dictionary&lt;string, object&gt; fails because object matches none of these.
	/// </summary>
	private static bool IsAllowedType(System.Type type)
	{
		if (type.IsArray)
			return IsAllowedType(type.GetElementType());
		if (typeof(System.Delegate).IsAssignableFrom(type))
			return false;
		if (type.Assembly == System.Reflection.Assembly.GetExecutingAssembly())
			return true;
		if (type.IsPrimitive || type.IsEnum || type == typeof(string))
			return true;
		if (type.IsGenericType && type.Namespace == "System.Collections.Generic" && type.Assembly == typeof(object).Assembly)
		{
			foreach (System.Type argument in type.GetGenericArguments())
			{
				if (!IsAllowedType(argument))
					return false;
			}
			return true;
		}
		return false;
	}
}
